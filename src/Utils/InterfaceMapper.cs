/*
 * Copies each public property of map onto the target property of the same name, found through
 * reflection on both runtime types. A property that is missing on the target, read-only or of the
 * wrong type throws; the exception message is logged to the Unity console and that property is
 * skipped.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Assets.Logic.Utils
{
    public static class InterfaceMapper
    {
        public static void Map<T>(T map, T target)
        {
            Type typemap = map.GetType();
            PropertyInfo[] properiesmap = typemap.GetProperties();

            Type typetarget = target.GetType();

            foreach (var p in properiesmap)
            {
                try
                {
                    // GetProperty returns null when the target has no such property, and the
                    // resulting exception lands in the catch block.
                    var ptarget = typetarget.GetProperty(p.Name);
                    ptarget.SetValue(target, p.GetValue(map, null), null);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
            }
        }
    }
}
