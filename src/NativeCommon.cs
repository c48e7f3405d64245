/*
 * Declares NativeCommon, a class with no members or behaviour.
 */
using UnityEngine;

class NativeCommon {
}
