// Stand-in for tk2dSprite, the sprite of the 2D Toolkit plug-in, which no registry serves: only its colour, opaque white at first.
using UnityEngine;

public class tk2dSprite : Component
{
    public Color color = Color.white;
}
