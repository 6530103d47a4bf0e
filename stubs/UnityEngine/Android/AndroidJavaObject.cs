// Stand-in for Unity's AndroidJavaObject: a pretend device answering only the Java calls the game makes
// (UnityPlayer.currentActivity, getPackageManager, getPackageInfo, getLaunchIntentForPackage,
// startActivity). The installed packages come from StandIn.InstalledPackages; started activities go to
// StandIn.StartedActivities. Anything else throws an AndroidJavaException, as a missing Java member would.
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		const string Activity = "android.app.Activity";
		const string PackageManager = "android.content.pm.PackageManager";
		const string PackageInfo = "android.content.pm.PackageInfo";
		const string Intent = "android.content.Intent";

		readonly string className;
		readonly string package;	// the package an Intent or PackageInfo is about

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (args != null && args.Length > 0)
			{
				package = args[0] as string;
			}
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(Invoke(methodName, args));
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
			{
				return Convert<T>(new AndroidJavaObject(Activity));
			}
			throw Missing(fieldName);
		}

		public void Dispose()
		{
		}

		object Invoke(string methodName, object[] args)
		{
			string arg = args != null && args.Length > 0 ? args[0] as string : null;
			if (className == Activity && methodName == "getPackageManager")
			{
				return new AndroidJavaObject(PackageManager);
			}
			if (className == Activity && methodName == "startActivity")
			{
				var intent = args != null && args.Length > 0 ? args[0] as AndroidJavaObject : null;
				if (intent == null)
				{
					throw new AndroidJavaException("java.lang.NullPointerException: startActivity with a null intent");
				}
				StandIn.StartedActivities.Add(intent.package);
				return null;
			}
			if (className == PackageManager && methodName == "getPackageInfo")
			{
				if (arg == null || !StandIn.InstalledPackages.Contains(arg))
				{
					throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + arg);
				}
				return new AndroidJavaObject(PackageInfo, arg);
			}
			if (className == PackageManager && methodName == "getLaunchIntentForPackage")
			{
				// Android answers null for a package that is not installed.
				return arg != null && StandIn.InstalledPackages.Contains(arg) ? new AndroidJavaObject(Intent, arg) : null;
			}
			throw Missing(methodName);
		}

		AndroidJavaException Missing(string name)
		{
			return new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + name);
		}

		static T Convert<T>(object value)
		{
			if (value == null)
			{
				return default(T);
			}
			return (T)value;
		}
	}
}
