/*
 * An ObjectOutliner subclass with no members of its own, also run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InteractiveObjectOutline : ObjectOutliner {}
