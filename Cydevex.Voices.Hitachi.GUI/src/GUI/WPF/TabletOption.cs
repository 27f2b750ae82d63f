/*
 * Turns WPF tablet and stylus support off or on by calling the input manager's non-public stylus
 * logic through reflection; devices removed when disabling are kept in a collection and added back
 * when enabling.
 */
using System;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Cydevex.Voices.Hitachi.GUI.WPF
{
	class TabletOption
	{
		readonly ObservableCollection<TabletDevice> tabletDevicesObservable = new ObservableCollection<TabletDevice>();
	
		public void UpdateWPFTabletSupport(bool enabled)
		{
			object value = typeof(InputManager).InvokeMember("StylusLogic", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, InputManager.Current, null);
			if (value != null)
			{
				Type type = value.GetType();
				if (enabled)
				{
					while (tabletDevicesObservable.Count > 0)
					{
						var oldTabletDevice = tabletDevicesObservable[0];
						tabletDevicesObservable.Remove(oldTabletDevice);
						type.InvokeMember("OnTabletAdded", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null, value, new object[] { (uint)oldTabletDevice.Id });
					}
				}
				else
				{
					var tabletDevices = Tablet.TabletDevices;
					while (tabletDevices.Count > 0)
					{
						var tabletDevice = tabletDevices[0];
						tabletDevicesObservable.Add(tabletDevice);
						// Each pass removes the tablet at index zero, and the loop ends only once
						// those removals have emptied Tablet.TabletDevices.
						type.InvokeMember("OnTabletRemoved", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null, value, new object[] { (uint)0 });
					}
				}
			}
		}
	}
}
