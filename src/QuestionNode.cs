using System;
using System.Collections.Generic;

/// <summary>
/// Inner node of the question tree: one word of a question, with the words that may follow it as
/// children. A child with an empty question ends the question and holds its AnswerNode.
/// </summary>
public class QuestionNode : QuestionBuilderNode
{
	public List<QuestionBuilderNode> nodes = new List<QuestionBuilderNode>();

	public QuestionNode() : base()
	{
	}

	public QuestionNode(string s) : base(s)
	{
	}

	public override QuestionBuilderNode GetAnswerNode()
	{
		foreach (QuestionBuilderNode node in nodes)
		{
			if (node is AnswerNode)
				return node;
		}
		return null;
	}

	public override QuestionBuilderNode GetPhoneticNode()
	{
		QuestionBuilderNode answerNode = GetAnswerNode();
		return answerNode != null ? answerNode.GetPhoneticNode() : null;
	}

	public override List<QuestionBuilderNode> GetNodes()
	{
		return nodes;
	}

	public override QuestionBuilderNode Find(string s)
	{
		foreach (QuestionBuilderNode node in nodes)
		{
			if (node.question == s)
				return node;
		}
		return null;
	}

	public override void Add(QuestionBuilderNode qNode)
	{
		nodes.Add(qNode);
	}

	public override void AddPaths(List<string> paths)
	{
		AddPaths(paths, string.Empty);
	}

	/// <summary>
	/// Adds this word to the prefix and passes it on to every child; the empty end-of-question word
	/// adds nothing.
	/// </summary>
	public override void AddPaths(List<string> paths, string prefix)
	{
		string path = prefix;
		if (!string.IsNullOrEmpty(question))
			path = prefix.Length == 0 ? question : prefix + " " + question;

		foreach (QuestionBuilderNode node in nodes)
		{
			node.AddPaths(paths, path);
		}
	}

	/// <summary>
	/// Sorts the children alphabetically, then each child's own children.
	/// </summary>
	public override void SortNodes()
	{
		nodes.Sort((a, b) => string.Compare(a.question, b.question, StringComparison.OrdinalIgnoreCase));
		foreach (QuestionBuilderNode node in nodes)
		{
			node.SortNodes();
		}
	}
}
