using System;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// Base of every public object: a wrapper over a cache, which several wrappers may share. A
	/// wrapper registers with its cache when made and leaves it on Dispose; the cache is disposed
	/// when the last wrapper leaves.
	/// </summary>
	public abstract class Base : IDisposable
	{
		internal BaseCache cache;
		private bool disposed = false;

		internal Base(BaseCache cache)
		{
			this.cache = cache;
			cache.RegisterProvider(this);
		}

		/// <summary>
		/// The native handle of the object.
		/// </summary>
		public IntPtr Handle
		{
			get { return cache.handle; }
		}

		/// <summary>
		/// Is this wrapper disposed.
		/// </summary>
		public bool Disposed
		{
			get { return disposed; }
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Leaves the cache once.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
				return;
			disposed = true;
			cache.OnDisposing(this);
			cache.UnregisterProvider(this);
		}

		/// <summary>
		/// A new wrapper over the same cache.
		/// </summary>
		internal abstract Base CreateShallowCopy();
	}
}
