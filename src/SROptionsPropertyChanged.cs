/// <summary>
/// Delegate receiving a sender object and a property name string, returning nothing.
/// </summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
