/*
 * Exposes one global AS_Environment slot that any code can read or replace.
 */
using UnityEngine;

using UnityEngine.UI;
public static class AS_SniperKit
{
    public static AS_Environment Environment;
}
