/*
 * Leaf of the question-builder tree holding spoken text. It has no children, so lookups return
 * nothing, and adding, sorting or building a path without a prefix throws. AddPaths ends a path by
 * joining the prefix and its text with '|'.
 */
using System;
using System.Collections.Generic;
using System.Text;


public class PhoneticNode : QuestionBuilderNode{

    public PhoneticNode() : base(){
    }

    public PhoneticNode(string s) : base(s){
    }

    public override QuestionBuilderNode GetAnswerNode(){
	throw new NotSupportedException();
    }

    public override QuestionBuilderNode GetPhoneticNode(){
	return this;
    }

    public override List<QuestionBuilderNode> GetNodes(){
	return new List<QuestionBuilderNode>();
    }

    public override QuestionBuilderNode Find(string s){
	return null;
    }

    public override void Add(QuestionBuilderNode qNode) {
	throw new NotSupportedException();
    }
    
    public override void AddPaths(List<string> paths)
    {
	throw new NotSupportedException();
    }
	
    public override void AddPaths(List<string> paths, string prefix)
    {
	StringBuilder result = new StringBuilder();
	result.Append(prefix);
	// Example: prefix 'What is a T-Rex?' and text 'tee rex' give 'What is a T-Rex?|tee rex'.
	result.Append("|");
	result.Append(question);
	paths.Add(result.ToString());
    }

    public override void SortNodes()
    {
	throw new NotSupportedException();
    }
}
