/*
 * Reads Android system properties by reflection and reports those that match a fixed table.
 * Property pairs a name with an optional value to search for. CheckQEmuProps reads each entry
 * through GetProp and collects a (name, value) pair for every match.
 */
using System;
using System.Collections.Generic;
using Android.Content;

namespace Frontend.Utils.Security
{
	public class Property
	{
		public string Name { get; }
		public string SeekValue { get; }

		public Property(string name, string seekValue)
		{
			Name = name;
			SeekValue = seekValue;
		}
	}

	public class SystemPropertyChecker
	{
		/// <summary>
		/// A null SeekValue means any non-null read counts as a match; otherwise the value read
		/// must contain SeekValue.
		/// </summary>
		private readonly Property[] _properties =
		{
			new Property("init.svc.qemud", null),
			new Property("init.svc.qemu-props", null),
			new Property("qemu.hw.mainkeys", null),
			new Property("qemu.sf.fake_camera", null),
			new Property("qemu.sf.lcd_density", null),
			new Property("ro.bootloader", "unknown"),
			new Property("ro.bootmode", "unknown"),
			new Property("ro.hardware", "goldfish"),
			new Property("ro.kernel.android.qemud", null),
			new Property("ro.kernel.qemu.gles", null),
			new Property("ro.kernel.qemu", "1"),
			new Property("ro.product.device", "generic"),
			new Property("ro.product.model", "sdk"),
			new Property("ro.product.name", "sdk"),
			new Property("ro.serialno", null),
		};

		private string GetProp(Context context, string property)
		{
			try
			{
				// android.os.SystemProperties is not in the public SDK, so it is loaded by name
				// and its static get(String) is invoked reflectively. Any reflection failure makes
				// this return null.
				var systemProperties = context.ClassLoader.LoadClass("android.os.SystemProperties");
				var get = systemProperties.GetMethod("get", Java.Lang.Class.FromType(typeof(Java.Lang.String)));
				return (string)get.Invoke(systemProperties, property);
			}
			catch (Java.Lang.Exception)
			{
				// ClassNotFoundException; NoSuchMethodException; IllegalAccessException; IllegalArgumentException;
				// InvocationTargetException;
			}
			return null;
		}

		public IList<Tuple<string, string>> CheckQEmuProps(Context context)
		{
			var found = new List<Tuple<string, string>>();
			foreach (var prop in _properties)
			{
				var propValue = GetProp(context, prop.Name);
				// Entries matched on presence record the value actually read.
				if (prop.SeekValue == null && propValue != null)
					found.Add(Tuple.Create(prop.Name, propValue));

				// This is a substring test: a read value of "goldfish_arm" contains "goldfish",
				// and the pair records the seek value, not the full value read.
				if (prop.SeekValue != null && propValue != null && propValue.Contains(prop.SeekValue))
					found.Add(Tuple.Create(prop.Name, prop.SeekValue));
			}
			return found;
		}
	}
}
