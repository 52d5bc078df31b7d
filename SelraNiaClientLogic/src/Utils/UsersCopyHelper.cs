/*
 * Adds right-click menu items that copy names between user-picking controls on a form, and removes
 * them again. AddCopyUsersContextMenu collects every IUserCopy control in the tree and labels each
 * by its UserCopyInfo. It then gives each such control, and all of its child controls, one item
 * per other labeled entry. Choosing an item appends the source's GetNames text to the owning
 * control's Text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.Utils
{
	public class UsersCopyHelper
	{

		/// <summary>
		/// Walks the whole control tree and keeps only the items whose Tag is not an IUserCopy,
		/// rebuilding each menu by clearing and re-adding them.
		/// </summary>
		public static void delContextMenus(Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				List<MenuItem> newMenuItemsCollection = new List<MenuItem>();

				if (control.ContextMenu != null)
				{
					foreach (MenuItem menu in control.ContextMenu.MenuItems)
					{
						if (!(menu.Tag is IUserCopy))
							newMenuItemsCollection.Add(menu);
					}

					control.ContextMenu.MenuItems.Clear();
					control.ContextMenu.MenuItems.AddRange(newMenuItemsCollection.ToArray());
				}

				delContextMenus(control.Controls);
			}
		}

		public static void AddCopyUsersContextMenu(Control.ControlCollection controls, RightToLeft rtl)
		{
			List<IUserCopy> myUserControls = GetUserControlCollection(controls);

			Dictionary<Control, string> allMenuItems = CreateMenuItems(myUserControls);

			foreach (IUserCopy copyUserControl in myUserControls)
			{
				Control control = (Control)copyUserControl;
				// Each control gets its own copy of the map, so removing its own key leaves the
				// shared map intact for the next control.
				Dictionary<Control, string> currentColl = new Dictionary<Control, string>(allMenuItems);
				currentColl.Remove(control);
				createContextMenu(control, control, currentColl, rtl);
			}
		}

		private static void createContextMenu(Control mainControl, Control subControl, Dictionary<Control, string> collection, RightToLeft rtl)
		{
			if (subControl.ContextMenu == null)
				subControl.ContextMenu = new ContextMenu();

			subControl.ContextMenu.RightToLeft = rtl;

			foreach (KeyValuePair<Control, string> kvp in collection)
			{
				MenuItem menuItem = new MenuItem(CommonStrings.AddValues + " '" + kvp.Value + "'", new System.EventHandler(CopyUserFrom_Click));
				if (kvp.Key is IUserCopy)
				{
					menuItem.Tag = kvp.Key;
					// The menu's Tag holds the top IUserCopy control even when the menu sits on a
					// child, so a click writes into that control rather than into the child.
					subControl.ContextMenu.Tag = mainControl;
				}

				subControl.ContextMenu.MenuItems.Add(menuItem);
			}

			foreach (Control tmpControl in subControl.Controls)
			{
				createContextMenu(mainControl, tmpControl, collection, rtl);
			}

		}

		private static Dictionary<Control, string> CreateMenuItems(List<IUserCopy> controlList)
		{
			Dictionary<Control, string> menuCollection = new Dictionary<Control, string>();

			foreach (IUserCopy myUserControl in controlList)
			{
				UserCopyDetails userCopyInfo = myUserControl.UserCopyInfo;
				if (userCopyInfo != null && userCopyInfo.UserLabel != null)
				{
					// Dictionary.Add throws if two controls report the same UserControl; entries
					// with no info or no label are left out.
					menuCollection.Add(userCopyInfo.UserControl, userCopyInfo.UserLabel);
				}
			}

			return menuCollection;

		}

		private static List<IUserCopy> GetUserControlCollection(Control.ControlCollection controls)
		{
			List<IUserCopy> controlList = new List<IUserCopy>();

			GetControlCollection(controls, controlList);

			return controlList;
		}

		private static void GetControlCollection(Control.ControlCollection collection, List<IUserCopy> controlList)
		{
			foreach (Control control in collection)
			{
				if (control is IUserCopy)
				{
					controlList.Add(control as IUserCopy);
				}

				GetControlCollection(control.Controls, controlList);
			}
		}

		private static void CopyUserFrom_Click(object sender, System.EventArgs e)
		{
			if (!(sender is MenuItem))
				return;
			// The item's Tag gives the source and its parent menu's Tag the target; for example,
			// choosing A's item on B's menu appends A's names to B's Text.
			string add = ((sender as MenuItem).Tag as IUserCopy).GetNames();
			((sender as MenuItem).Parent.Tag as Control).Text += add;
		}

	}
}
