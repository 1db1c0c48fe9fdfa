// Stand-in for SRDebugger/SRF: the service locator, the options registry and the option attributes SROptions uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SRF
{
    internal static class Placeholder_SRF
    {
    }
}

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

        public static void RegisterService<T>(T service) where T : class
        {
            lock (services)
            {
                services[typeof(T)] = service;
            }
        }

        public static void ClearServices()
        {
            lock (services)
            {
                services.Clear();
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

    public sealed class OptionDefinition
    {
        public object Container;
        public string Name;
        public string Category;
        public int SortPriority;
        public PropertyInfo Property;
        public MethodInfo Method;
    }
}

namespace SRDebugger.Internal
{
    public class InternalOptionsRegistry
    {
        private readonly List<object> containers = new List<object>();

        public event Action<object> OptionContainerAdded;

        public IReadOnlyList<object> Containers
        {
            get { return containers; }
        }

        public void AddOptionContainer(object container)
        {
            if (container == null || containers.Contains(container))
            {
                return;
            }
            containers.Add(container);
            OptionContainerAdded?.Invoke(container);
        }

        public void RemoveOptionContainer(object container)
        {
            containers.Remove(container);
        }

        public List<SRDebugger.OptionDefinition> GetOptions()
        {
            List<SRDebugger.OptionDefinition> options = new List<SRDebugger.OptionDefinition>();
            foreach (object container in containers)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                foreach (MemberInfo member in container.GetType().GetMembers(flags))
                {
                    PropertyInfo property = member as PropertyInfo;
                    MethodInfo method = member as MethodInfo;
                    if (property == null && (method == null || method.IsSpecialName || method.GetParameters().Length > 0 || method.ReturnType != typeof(void)))
                    {
                        continue;
                    }
                    options.Add(new SRDebugger.OptionDefinition
                    {
                        Container = container,
                        Name = member.GetCustomAttribute<System.ComponentModel.DisplayNameAttribute>()?.DisplayName ?? member.Name,
                        Category = member.GetCustomAttribute<System.ComponentModel.CategoryAttribute>()?.Category ?? "Default",
                        SortPriority = member.GetCustomAttribute<SRDebugger.SortAttribute>()?.SortPriority ?? 0,
                        Property = property,
                        Method = method
                    });
                }
            }
            return options.OrderBy(o => o.Category).ThenBy(o => o.SortPriority).ThenBy(o => o.Name).ToList();
        }
    }
}
