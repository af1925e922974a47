/*
 * Declares an empty class with no fields, methods or base type.
 */
using UnityEngine;

public class GlatorianAvatarInfo_Storage {
}
