/*
 * Subclass of NativeAPI that adds nothing and inherits all of its behavior.
 */
using UnityEngine;

public class NativeAPICustom : NativeAPI {

}
