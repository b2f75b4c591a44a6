/*
 * An empty class whose only member is a public constructor that does nothing.
 */
using UnityEngine;

public class MenuItems
{
    public MenuItems()
    {

    }
}
