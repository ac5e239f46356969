/*
 * Callback type that receives a single notification object when invoked.
 */
using GalsaNia.Quatatia.Modules.Notifications;

public delegate void NotificationDelegate(INotification notification);
