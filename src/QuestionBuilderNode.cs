/*
 * Abstract serializable node of the question-builder tree. Each subclass supplies child access,
 * lookup by text, path building and sorting, while the base only stores the node's text.
 */
using System;
using System.Collections.Generic;

[Serializable]
public abstract class QuestionBuilderNode
{
    /// <summary>
    /// Text of this node, compared by Find and joined into paths.
    /// </summary>
    public string question;

    public QuestionBuilderNode()
    {
    }

    public QuestionBuilderNode(string s)
    {
	question = s;
    }

    public string GetString()
    {
	return question;
    }

    //replace with a visitor
    public abstract QuestionBuilderNode GetAnswerNode();

    public abstract QuestionBuilderNode GetPhoneticNode();

    public abstract List<QuestionBuilderNode> GetNodes();

    public abstract void AddPaths(List<string> paths);
    public abstract void AddPaths(List<string> paths, string prefix);


    public abstract QuestionBuilderNode Find(string s);

    public abstract void Add(QuestionBuilderNode qNode);

    public abstract void SortNodes();
}
