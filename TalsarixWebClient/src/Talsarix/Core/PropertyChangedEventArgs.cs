/*
 * Carries a property change: the Properties instance, the key, and the old and new values. Each is
 * set once in the constructor and exposed only through getters, so an instance cannot be changed
 * afterwards.
 */
using System;

namespace Talsarix.Core
{
	public class PropertyChangedEventArgs : EventArgs
	{
		private Properties properties;
		private string key;

		private object newValue;
		private object oldValue;
		public Properties Properties
		{
			get
			{
				return this.properties;
			}
		}
		public string Key
		{
			get
			{
				return this.key;
			}
		}
		public object NewValue
		{
			get
			{
				return this.newValue;
			}
		}
		public object OldValue
		{
			get
			{
				return this.oldValue;
			}
		}
		public PropertyChangedEventArgs(Properties properties, string key, object oldValue, object newValue)
		{
			this.properties = properties;
			this.key = key;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}
	}
}
