/*
 * Disables the buttons and gallery popups on one ribbon tab while recording their enabled states,
 * then puts those states back later. BackupRibbonState walks the tab's groups and controls and
 * appends the values to one flat list. RestoreRibbonState walks the same tab in the same order and
 * reads the list back by position. The two calls must pair up on the same tab, and restoring
 * empties the list so a new backup can follow.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
	internal class RibbonStateSaver
	{
		/// <summary>
		/// Values in walk order: 1 or 0 for an enabled flag, or a popup's enable mode as an int.
		/// </summary>
		private List<int> _enabledRibbonStatus;
		public RibbonStateSaver()
		{
			_enabledRibbonStatus = new List<int>();
		}
		public void BackupRibbonState(string tabid)
		{
			// A backup not yet restored is kept: a nested disable would record only disabled buttons.
			if (_enabledRibbonStatus.Count > 0)
			{
				return;
			}
			foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
			{
				if (tab.Id != tabid)
				{
					continue;
				}
				foreach (RibbonGroup group in tab.Groups)
				{
					foreach (CommandBarControl item in group.Controls)
					{
						try
						{
							if (item is CommandBarButton)
							{
								CommandBarButton button = item as CommandBarButton;
								_enabledRibbonStatus.Add(Convert.ToInt32(button.IsEnabled));
								button.DefaultEnabled = false;
							}
							if (item is CommandBarGalleryPopup)
							{
								CommandBarGalleryPopup popup = item as CommandBarGalleryPopup;
								// A popup adds its click button's flag, then its enable mode, then
								// one flag per gallery button, and restore reads them back in that
								// order.
								_enabledRibbonStatus.Add(Convert.ToInt32(((CommandBarPopup)popup).ClickButton.IsEnabled));
								_enabledRibbonStatus.Add((int)((CommandBarPopup)popup).Enabled);
								((CommandBarPopup)popup).ClickButton.DefaultEnabled = false;
								((CommandBarPopup)popup).Enabled = (CommandBarPopupEnableMode)2;
								foreach (CommandBarButton galleryButton in popup.GalleryControls)
								{
									_enabledRibbonStatus.Add(Convert.ToInt32(galleryButton.IsEnabled));
									galleryButton.DefaultEnabled = false;
								}
							}
						}
						catch
						{
						}
					}
				}
				// Only the first tab with a matching id is backed up.
				break;
			}
		}
		public void RestoreRibbonState(string tabid)
		{
			if (_enabledRibbonStatus == null || _enabledRibbonStatus.Count == 0)
			{
				return;
			}
			int incremet = 0;
			foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
			{
				if (!(tab.Id == tabid))
				{
					continue;
				}
				foreach (RibbonGroup group in tab.Groups)
				{
					foreach (CommandBarControl item in group.Controls)
					{
						try
						{
							if (item is CommandBarButton)
							{
								CommandBarButton button = item as CommandBarButton;
								// Values are matched by position alone, so a control added or
								// removed between backup and restore shifts every later value.
								button.DefaultEnabled = Convert.ToBoolean(_enabledRibbonStatus[incremet++]);
							}
							if (item is CommandBarGalleryPopup)
							{
								CommandBarGalleryPopup popup = item as CommandBarGalleryPopup;
								((CommandBarPopup)popup).ClickButton.DefaultEnabled = Convert.ToBoolean(_enabledRibbonStatus[incremet++]);
								((CommandBarPopup)popup).Enabled = (CommandBarPopupEnableMode)_enabledRibbonStatus[incremet++];
								foreach (CommandBarButton galleryButton in popup.GalleryControls)
								{
									galleryButton.DefaultEnabled = Convert.ToBoolean(_enabledRibbonStatus[incremet++]);
								}
							}
						}
						catch
						{
						}
					}
				}
			}
			_enabledRibbonStatus.Clear();
		}
	}
}
