/*
 * Contract for item behaviours: PerformAction returning false makes Item remove the object.
 */
using Assets.Scripts;
using UnityEngine;

public abstract class ItemMixin : GameBehaviour
{
    public abstract bool PerformAction();
    public abstract bool RequestSetActive();
}
