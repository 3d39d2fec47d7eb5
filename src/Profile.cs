/*
 * Holds the data every profile shares: a display name, which defaults to "default", and a body
 * type number with a separately stored asset name; setting BodyType leaves BodyTypeName as it is.
 */
using System;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

[Serializable]
public class Profile{
    protected int _bodyType;
    protected string _bodyTypeName;

    protected string _name = "default";
    
    public string Name {
        get { return _name;}
        set {_name = value; }
    }
    public int BodyType {
        get { return _bodyType;}
        set {_bodyType = value;}
    }
    public string BodyTypeName {
        get { return _bodyTypeName;}
        set {_bodyTypeName = value;}
    }
}
