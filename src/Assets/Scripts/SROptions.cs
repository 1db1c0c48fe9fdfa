/*
 * Holds one shared options object for the SRDebugger options registry and relays change
 * notifications from it. A static field holds the object. Startup or any Register* method fills it
 * with a new instance and passes that instance to the registry obtained from SRServiceManager.
 * Every Get* accessor reads that field, every listener method subscribes to the one ValueChanged
 * event, and every Notify* method funnels into NotifyValueChanged, which raises both ValueChanged
 * and PropertyChanged. Nested attribute classes pass their arguments unchanged to SRDebugger
 * attributes so properties and methods can carry display names, steps, ranges and sort order.
 */
using System;
using System.ComponentModel;
using SRDebugger.Internal;
using SRF.Service;
using UnityEngine;
using UnityEngine.Scripting;

/// <summary>
///     Base class for options sets.
/// </summary>
[Preserve]
public class SROptions : INotifyPropertyChanged
{
    /// <summary>
    /// The single shared instance. It stays null until OnStartup or a Register* method runs, so
    /// Instance and every Get* accessor return null before then.
    /// </summary>
    private static SROptions _instance;

    /// <summary>
    /// Private backing delegate for the explicitly implemented PropertyChanged. Outside code can
    /// subscribe only through an INotifyPropertyChanged reference, while NotifyValueChanged can
    /// still invoke it directly.
    /// </summary>
    private event PropertyChangedEventHandler InternalPropertyChanged;

    /// <summary>
    ///     PropertyChanged event, fires when property values are changed.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        // Add and remove forward straight to the private delegate, so INotifyPropertyChanged
        // subscribers end up in the same invocation list that NotifyValueChanged raises.
        add { InternalPropertyChanged += value; }
        remove { InternalPropertyChanged -= value; }
    }

    /// <summary>
    /// Called when a property is changed
    /// </summary>
    public event MessageEventHandler ValueChanged;

    /// <summary>
    ///     Gets a reference to the options instance.
    /// </summary>
    public static SROptions Instance => _instance;

    /// <summary>
    /// All nine Get* accessors read the same static field, so at any moment they return the same
    /// object, or null before registration.
    /// </summary>
    public static SROptions GetSharedOptions() { return _instance; }

    public static SROptions GetActiveOptions() { return _instance; }

    public static SROptions GetCurrentOptions() { return _instance; }

    public static SROptions GetDefaultOptions() { return _instance; }

    public static SROptions GetRegisteredOptions() { return _instance; }

    public static SROptions GetOptionsHandle() { return _instance; }

    public static SROptions GetOptionsInstance() { return _instance; }

    public static SROptions GetLiveOptions() { return _instance; }

    public static SROptions GetOptionsSnapshot() { return _instance; }

    /// <summary>
    /// Every Add*Listener method subscribes to the single ValueChanged event. A handler added
    /// through any of them runs on every NotifyValueChanged call, whatever property name is passed.
    /// Adding the same handler twice makes it run twice per notification.
    /// </summary>
    public void AddValueChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddLabelChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddStateChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddTitleChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddRangeChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddOrderChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddGroupChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddUnitChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddMarkChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddFormatChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddHintChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddIconChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddDepthChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddFlagChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddColorChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddWidthChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    public void AddHeightChangedListener(MessageEventHandler handler) { ValueChanged += handler; }

    /// <summary>
    /// Every Remove*Listener method unsubscribes from the same ValueChanged event. A handler added
    /// through any Add* method can be removed through any Remove* method, and removing a handler
    /// that was never added leaves the list unchanged.
    /// </summary>
    public void RemoveValueChangedListener(MessageEventHandler handler) { ValueChanged -= handler; }

    public void RemoveLabelChangedListener(MessageEventHandler handler) { ValueChanged -= handler; }

    public void RemoveTitleChangedListener(MessageEventHandler handler) { ValueChanged -= handler; }

    public void RemoveStateChangedListener(MessageEventHandler handler) { ValueChanged -= handler; }

    public void RemoveRangeChangedListener(MessageEventHandler handler) { ValueChanged -= handler; }

    public void RemoveOrderChangedListener(MessageEventHandler handler) { ValueChanged -= handler; }

    /// <summary>
    ///     Called when a property is changed
    /// </summary>
    public void NotifyValueChanged(string propertyName)
    {
        // ValueChanged is raised first with the plain property name, then PropertyChanged with the
        // name wrapped in PropertyChangedEventArgs. Each null check skips an event with no
        // subscribers. If a ValueChanged handler throws, PropertyChanged is not raised for that
        // call.
        if (ValueChanged != null)
        { ValueChanged(this, propertyName); }

        if (InternalPropertyChanged != null)
        { InternalPropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
    }

    /// <summary>
    /// Each Notify* variant here passes the name to NotifyValueChanged. NotifySizeChanged("Speed"),
    /// for example, raises ValueChanged(this, "Speed") and then PropertyChanged with PropertyName
    /// "Speed".
    /// </summary>
    public void NotifyLabelChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifyTitleChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifyStateChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifyEnabledChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifyVisibleChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifyRangeChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifyOrderChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifyCountChanged(string propertyName) { NotifyValueChanged(propertyName); }

    public void NotifySizeChanged(string propertyName) { NotifyValueChanged(propertyName); }

    /// <summary>
    ///     Creates the options instance and registers it with the options registry on startup.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void OnStartup()
    {
        // Unity calls OnStartup once the first scene has loaded, because of the
        // RuntimeInitializeOnLoadMethod attribute. The field is assigned before registration so
        // that Instance is non-null when read on the next line.
        _instance = new SROptions();

        // Instance is read after the assignment above, so the registry receives the freshly
        // created object, not any earlier one.
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(Instance);
    }

    /// <summary>
    /// Each Register* method repeats the OnStartup pattern: it creates a new instance, stores it in
    /// the field, and passes the registry whatever Get* accessor it calls. That accessor returns
    /// the object just stored. Listeners attached to a previous instance stay on that object and do
    /// not follow the field to the new one.
    /// </summary>
    public static void RegisterCoreOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsInstance());
    }

    public static void RegisterHostOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetRegisteredOptions());
    }

    public static void RegisterCompactOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsSnapshot());
    }

    public static void RegisterRuntimeOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetActiveOptions());
    }

    /// <summary>
    /// The Get* accessor used here is one of several that return the same field, so the object
    /// registered is the one created on the line above, whichever accessor appears.
    /// </summary>
    public static void RegisterDebugOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetLiveOptions());
    }

    public static void RegisterTraceOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetLiveOptions());
    }

    public static void RegisterBackupCoreOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsInstance());
    }

    public static void RegisterFrameOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetDefaultOptions());
    }

    public static void RegisterFallbackOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsInstance());
    }

    public static void RegisterSessionOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsHandle());
    }

    /// <summary>
    /// Each call creates and registers a separate object, so calling two Register* methods in
    /// sequence passes the registry two different instances, and only the second stays reachable
    /// through Instance.
    /// </summary>
    public static void RegisterDefaultOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetDefaultOptions());
    }

    public static void RegisterLocalOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsInstance());
    }

    public static void RegisterActiveOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetActiveOptions());
    }

    public static void RegisterCurrentOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetActiveOptions());
    }

    public static void RegisterPendingOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetActiveOptions());
    }

    /// <summary>
    /// Same create-then-register pattern; GetSharedOptions returns the instance assigned on the
    /// line above.
    /// </summary>
    public static void RegisterSharedOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetSharedOptions());
    }

    public static void RegisterOverlayOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetCurrentOptions());
    }

    public static void RegisterStagedOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetCurrentOptions());
    }

    public static void RegisterMirrorOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetRegisteredOptions());
    }

    public static void RegisterLoadedOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetRegisteredOptions());
    }

    public static void RegisterHandleOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsHandle());
    }

    public static void RegisterRegisteredOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetRegisteredOptions());
    }

    public static void RegisterLiveOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetLiveOptions());
    }

    /// <summary>
    /// Same pattern as RegisterCompactOptions; both pass the object through GetOptionsSnapshot,
    /// which returns the current field value.
    /// </summary>
    public static void RegisterSnapshotOptions()
    {
        _instance = new SROptions();
        SRServiceManager.GetService<InternalOptionsRegistry>().AddOptionContainer(GetOptionsSnapshot());
    }

    /// <summary>
    /// Display-name attribute allowed on properties and methods. It hands the name to
    /// DisplayNameAttribute unchanged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class OptionDisplayNameAttribute : DisplayNameAttribute
    {
        public OptionDisplayNameAttribute(string displayName) : base(displayName)
        {
        }
    }

    /// <summary>
    /// Property-only attribute that passes its step value to SRDebugger.IncrementAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionIncrementAttribute : SRDebugger.IncrementAttribute
    {
        /// <summary>
        /// The increment is forwarded as a double without any check here, so zero or negative
        /// values reach the base attribute as given.
        /// </summary>
        public OptionIncrementAttribute(double increment) : base(increment)
        {
        }
    }

    /// <summary>
    /// Property-only attribute that forwards lower and upper bounds to
    /// SRDebugger.NumberRangeAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionNumberRangeAttribute : SRDebugger.NumberRangeAttribute
    {
        /// <summary>
        /// min and max are passed in the order given; nothing here checks that min is less than or
        /// equal to max.
        /// </summary>
        public OptionNumberRangeAttribute(double min, double max) : base(min, max)
        {
        }
    }

    /// <summary>
    /// Sort-priority attribute usable on properties and methods. It forwards an int priority to
    /// SRDebugger.SortAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class OptionSortAttribute : SRDebugger.SortAttribute
    {
        /// <summary>
        /// The priority goes to the base attribute unchanged, with no range check here.
        /// </summary>
        public OptionSortAttribute(int priority) : base(priority)
        {
        }
    }
}
