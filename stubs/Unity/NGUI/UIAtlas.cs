// Stand-in for NGUI's UIAtlas: a sprite atlas; its art is missing, so every sprite is blank.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
