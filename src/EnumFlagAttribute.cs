/*
 * Declares an empty marker attribute that holds no data.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute {
}
