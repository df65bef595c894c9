using System;
using System.Collections;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Base cache object. All caches inherit from this object.
	/// </summary>
	internal abstract class BaseCache : IDisposable
	{
		/// <summary>
		/// A zero handle is what marks the cache as disposed; every Dispose override resets it to
		/// IntPtr.Zero after releasing the native object.
		/// </summary>
		public IntPtr handle;
		public RuntimeCache runtime = null;
		/// <summary>
		/// Keyed by the provider itself, so registering the same provider twice throws from
		/// Hashtable.Add.
		/// </summary>
		protected Hashtable refs = new Hashtable();
		/// <summary>
		/// Set only by the finalizer, so a provider unregistering during finalization does not
		/// start a second Dispose.
		/// </summary>
		private bool finalizing = false;

		protected BaseCache(RuntimeCache runtime, IntPtr handle)
		{
			this.handle = handle;
			this.runtime = runtime;
		}
		/// <summary>
		/// Is this cache object disposed.
		/// </summary>
		public bool Disposed
		{
			get
			{
				return handle == IntPtr.Zero;
			}
		}
		/// <summary>
		/// The cache object is about to be disposed.
		/// </summary>
		public event EventHandler Disposing;
		/// <summary>
		/// Register a provider with the cache object.
		/// </summary>
		/// <param name="obj"></param>
		public virtual void RegisterProvider(Base obj)
		{
			refs.Add(obj, obj);
		}
		
		/// <summary>
		/// Unregister a provider from the cache object.
		/// </summary>
		/// <param name="obj"></param>
		public virtual void UnregisterProvider(Base obj)
		{
			refs.Remove(obj);
			// the object needs to be disposed
			if ((refs.Count == 0)&&(!finalizing)) 
				Dispose();
		}
		/// <summary>
		/// Invoke the Disposing event handlers.
		/// </summary>
		/// <param name="sender"></param>
		public void OnDisposing(Base sender)
		{
			if (Disposing != null)
				Disposing(sender, new EventArgs());
		}
		/// <summary>
		/// Provides a chance to Dispose the cache.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
		}
		/// <summary>
		/// Calls Dispose(false).
		/// </summary>
		~BaseCache()
		{
			// Must be set before Dispose(false) so that providers unregistering during
			// finalization skip the Dispose in UnregisterProvider.
			finalizing = true;
			Dispose (false);
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes all cache objects.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The handle is already released, so the finalizer must not run Dispose again.
			System.GC.SuppressFinalize(this);
		}

		#endregion
	}
}
