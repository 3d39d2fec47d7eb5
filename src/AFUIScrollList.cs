/*
 * Exposes the base list's items and sorts them in place with the caller's comparison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AFUIScrollList : UIScrollList
{
    public void Sort(Comparison<IUIListObject> c)
    {
        items.Sort(c);
    }

    public List<IUIListObject> Items
    {
        get { return items; }
    }
}
