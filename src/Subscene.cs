/*
 * Plain data for one subscene: its name, item set prefab and background sprite.
 */
using UnityEngine;

public class Subscene
{
    public string Name;
    public GameObject ItemSet;
    public Sprite BackgroundImage;
}
