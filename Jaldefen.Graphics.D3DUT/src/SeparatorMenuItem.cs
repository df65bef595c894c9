using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// A separator item of menu.
	/// </summary>
	/// <seealso cref="Menu"/>
	/// <seealso cref="TextMenuItem"/>
    public class SeparatorMenuItem : MenuItem
    {
		/// <summary>
		/// Creates the separator menu item.
		/// </summary>
        public SeparatorMenuItem() : base(null, MenuItemType.Separator, null, IntPtr.Zero)
        {
        }
        
        /// <summary>
        /// Wraps an existing cache so copies share the same native item.
        /// </summary>
        internal SeparatorMenuItem(MenuItemCache cache) : base(cache)
        {
        }
        
        /// <summary>
        /// Returns a new wrapper over the same MenuItemCache, not a new menu item.
        /// </summary>
        internal override Base CreateShallowCopy()
        {
            return new SeparatorMenuItem((MenuItemCache)cache);
        }	
    }
}
