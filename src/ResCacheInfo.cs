/*
 * Holds one cached Unity object with its name, resource type and use tag; Clear drops the object
 * reference while keeping the name and tags.
 */
using System;
using UnityEngine;

public class ResCacheInfo
{
    public string szName;
    public ResType resType;
    public ResUse useType;
    UnityEngine.Object obj;
    public ResCacheInfo(string name, ResType type, ResUse use = ResUse.EmNormal, UnityEngine.Object obj = null)
    {
        this.obj = obj;

        szName = name;

        resType = type;

        useType = use;
    }

    public void Clear() { obj = null; }

    public string Name
    {
        get { return szName; }
    }

    public UnityEngine.Object Obj
    {
        get { return obj; }
    }
}
