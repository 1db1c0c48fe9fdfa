// The handler of SROptions.ValueChanged: the options object and the name of the property that changed.
public delegate void MessageEventHandler(object sender, string propertyName);
