/*
 * Bundles an auth string and a question string into one query, wrapping each in its own object.
 */
using UnityEngine;

/**
 * QUERY
 * */
public class BRIMENIXQuery
{
    public BRIMENIXAuth mAuth;
    public BRIMENIXQuestion mText;

    public BRIMENIXQuery(string auth, string question)
    {
        mAuth = new BRIMENIXAuth(auth);
        mText = new BRIMENIXQuestion(question);
    }
}

public class BRIMENIXAuth
{
    public string mSso;

    public BRIMENIXAuth(string sso)
    {
        mSso = sso;
    }
}
