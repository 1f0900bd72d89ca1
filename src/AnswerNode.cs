/*
 * Answer step in the question-builder tree. It holds one answer string and at most one phonetic
 * child, and it ends each question path. AddPaths appends a space and the answer to the incoming
 * prefix. It then lets the phonetic child append its own text, or records the path itself when
 * there is no child.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class AnswerNode : QuestionBuilderNode
{
    public QuestionBuilderNode phoneticNode;

    public AnswerNode() : base()
    {
    }

    public AnswerNode(string s) : base(s)
    {
    }
    
    public override void Add(QuestionBuilderNode pNode)
    {
	// Replaces any earlier child rather than keeping a second one.
	phoneticNode = pNode;
    }

    public override QuestionBuilderNode GetAnswerNode(){
	return this;
    }

    public override QuestionBuilderNode GetPhoneticNode(){
	return phoneticNode;
    }

    public override List<QuestionBuilderNode> GetNodes(){
	List<QuestionBuilderNode> list = new List<QuestionBuilderNode>();
	// The list always has one entry, and that entry is null until Add has been called.
	list.Add(phoneticNode);
	return list;
    }

    public override QuestionBuilderNode Find(string s){
	if(phoneticNode != null && phoneticNode.question.Equals(s))
	    return phoneticNode;
	return null;
    }

    public override void AddPaths(List<string> paths)
    {
	throw new NotSupportedException();
    }
	
    public override void AddPaths(List<string> paths, string prefix)
    {
	StringBuilder result = new StringBuilder();
	result.Append(prefix);
	result.Append(" ");
	result.Append(question);
	
	if(phoneticNode != null)
	    phoneticNode.AddPaths(paths, result.ToString());
	else
	    paths.Add(result.ToString());
    }

    public override void SortNodes()
    {
	return;
    }
}
