/*
 * Serializable record that pairs a runtime platform with its tracking code and domain.
 */
using UnityEngine;
using System;

[Serializable]
public class GATargetPlatform
{
    public RuntimePlatform platform;
    public string trackingCode;
    public string domain;
}
