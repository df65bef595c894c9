using System;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// A popup menu of a runtime's output window, shown by the mouse button or keys it is
	/// attached to (Runtime.AttachMenu).
	/// </summary>
	public sealed class Menu : Base
	{
		/// <summary>
		/// Creates an empty menu of the runtime.
		/// </summary>
		public Menu(Runtime runtime) : base(MenuCache.FromEmpty((RuntimeCache)runtime.cache)) { }

		internal Menu(MenuCache cache) : base(cache) { }

		internal override Base CreateShallowCopy()
		{
			return new Menu((MenuCache)cache);
		}

		/// <summary>
		/// Appends the item. The runtime knows it by a new id, so selecting it raises its Clicked handlers.
		/// </summary>
		public void Add(MenuItem item)
		{
			MenuCache state = (MenuCache)cache;
			MenuItemCache itemState = (MenuItemCache)item.cache;
			int id = state.runtime.nextMenuItemId++;
			IntPtr handle = InteropGUI.Menu_AddItem(state.handle, itemState.label, itemState.type, id, itemState.param);
			if (handle == IntPtr.Zero)
				throw new D3DUTException("Cannot add the menu item.");
			itemState.handle = handle;
			itemState.id = id;
			itemState.runtime = state.runtime;
			itemState.owner = this;
			state.items.Add(item);
			state.runtime.RegisterMenuItem(item, id);
		}

		/// <summary>
		/// Shows the menu.
		/// </summary>
		internal void Invoke()
		{
			int result = InteropGUI.Menu_Show(cache.handle);
			if (!Common.Success(result))
				throw new D3DUTException(result);
		}
	}

	/// <summary>
	/// An item of a menu.
	/// </summary>
	public abstract class MenuItem : Base
	{
		internal MenuItem(MenuItemCache cache) : base(cache) { }

		internal MenuItem(string label, MenuItemType type, MenuItemEventHandler onClick, IntPtr param)
			: base(MenuItemCache.FromDescr(label, type, onClick, param)) { }

		/// <summary>
		/// The item's parameter; for a text item, the handle of its submenu.
		/// </summary>
		public IntPtr Param
		{
			get { return ((MenuItemCache)cache).param; }
			set
			{
				MenuItemCache state = (MenuItemCache)cache;
				state.param = value;
				if (state.handle != IntPtr.Zero)
					InteropGUI.MenuItem_SetParam(state.handle, value);
			}
		}

		/// <summary>
		/// Raises the Clicked event with this item as sender.
		/// </summary>
		internal void OnClicked()
		{
			((MenuItemCache)cache).OnClicked(this);
		}
	}
}
