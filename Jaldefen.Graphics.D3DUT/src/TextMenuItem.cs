using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// A standard text item in a menu.
	/// </summary>
	/// <seealso cref="MenuItem"/>
	/// <seealso cref="MenuItemEventHandler"/>
	/// <seealso cref="Menu"/>
    public sealed class TextMenuItem : MenuItem
    {
        /// <summary>
        /// Gets or sets the submenu of this item if any.
        /// </summary>
        public Menu SubMenu
        {
            get
            {
                MenuItemCache state = (MenuItemCache)cache;
                // Each get returns a new wrapper, so reference equality between results does not
                // hold.
                return state.subMenu != null ? (Menu)state.subMenu.CreateShallowCopy() : null;
            }
            set
            {
                MenuItemCache state = (MenuItemCache)cache;
                if (state.subMenu != null)
                {
                    // The previous submenu wrapper is disposed before it is replaced, even when
                    // the new value is the same menu.
                    state.subMenu.Dispose();
                }

                if (value != null)
                {
                    // A shallow copy is stored so the item holds its own wrapper, separate from
                    // the caller's one.
                    state.subMenu = (Menu)value.CreateShallowCopy();
                    // Param carries the native menu handle so the native item opens the submenu;
                    // Zero means no submenu.
                    this.Param = value.Handle;
                }
                else
                {
                    state.subMenu = null;
                    this.Param = IntPtr.Zero;
                }
            }
        }
		
		/// <summary>
		/// Creates a new label item.
		/// </summary>
		/// <param name="label">The name of the item</param>
        public TextMenuItem(string label) : this(label, null, null)
        {
        }
		
		/// <summary>
		/// Creates a new label item.
		/// </summary>
		/// <param name="label">The name of the item</param>
		/// <param name="onClick">The handler for the clicked event</param>
        public TextMenuItem(string label, MenuItemEventHandler onClick) : this(label, onClick, null)
        {
        }

		/// <summary>
		/// Creates a new label item.
		/// </summary>
		/// <param name="label">The name of the item</param>
		/// <param name="subMenu">The submenu of this item</param>
        public TextMenuItem(string label, Menu subMenu) : this(label, null, subMenu)
        {
        }

        /// <summary>
        /// Creates a new label item.
        /// </summary>
        /// <param name="label">The name of the item</param>
        /// <param name="onClick">The handler for the clicked event</param>
		/// <param name="subMenu">The submenu of this item</param>
        internal TextMenuItem(string label, MenuItemEventHandler onClick, Menu subMenu) :
            base(label, MenuItemType.Text, onClick, subMenu != null ? subMenu.Handle : IntPtr.Zero)
        {
            // The handle was already passed to the base constructor, and setting Param again keeps
            // the cached copy and Param in step.
            if (subMenu != null)
            {
                ((MenuItemCache)cache).subMenu = (Menu)subMenu.CreateShallowCopy();
                this.Param = subMenu.Handle;
            }
        }

        internal TextMenuItem(MenuItemCache cache) : base(cache)
        {
        }

        internal override Base CreateShallowCopy()
        {
            return new TextMenuItem((MenuItemCache)cache);
        }
    }
}
