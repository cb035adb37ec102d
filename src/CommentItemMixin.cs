/*
 * Shows a random Comments entry on each click (Next excludes its upper bound, so every index can
 * be picked); returning true keeps the item.
 */
using Assets.Scripts;
using System;
using UnityEngine;

public class CommentItemMixin : ItemMixin
{
    public string[] Comments;

    System.Random _random;

    private void Start()
    {
        _random = new System.Random();
    }

    public override bool PerformAction()
    {
        int index = _random.Next(0, Comments.Length);
        _textManager.DisplayComment(Comments[index]);
        return true;
    }

    public override bool RequestSetActive()
    {
        return true;
    }
}
