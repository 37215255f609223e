/*
 * Global registry that keeps one object per exact runtime type and hands it back by that type.
 */
using System;
using System.Collections.Generic;

namespace Common.Managers
{
    public static class Manager
    {
        public static readonly Dictionary<Type, object> managers = new Dictionary<Type, object>();

        public static void Register(object manager)
        {
            // Registering another object of the same type replaces the earlier one.
            managers[manager.GetType()] = manager;
        }

        public static bool Contains<T>()
        {
            return managers.ContainsKey(typeof(T));
        }

        public static T Get<T>()
        {
            // Throws KeyNotFoundException if T was never registered; a base type of the registered
            // object does not match.
            return (T)managers[typeof(T)];
        }
    }
}
