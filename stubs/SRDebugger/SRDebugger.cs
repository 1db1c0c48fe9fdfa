// Stand-in for SRDebugger/SRF: the service locator, the options registry and the option attributes SROptions uses.
using System;
using System.Collections.Generic;

namespace SRF.Service
{
    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            lock (services)
            {
                if (!services.TryGetValue(typeof(T), out object service))
                {
                    service = Activator.CreateInstance(typeof(T), true);
                    services[typeof(T)] = service;
                }
                return (T)service;
            }
        }
    }
}

namespace SRDebugger
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }
}

namespace SRDebugger.Internal
{
    public class InternalOptionsRegistry
    {
        private readonly List<object> containers = new List<object>();

        public event Action<object> OptionContainerAdded;

        public void AddOptionContainer(object container)
        {
            if (container == null || containers.Contains(container))
            {
                return;
            }
            containers.Add(container);
            OptionContainerAdded?.Invoke(container);
        }
    }
}
