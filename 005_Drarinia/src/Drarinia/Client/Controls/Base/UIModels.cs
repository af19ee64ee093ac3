/*
 * Declares small bindable UI models derived from UIModel. Most add no members, so they differ from
 * one another only by type. A few carry state whose setters raise change notification under the
 * property's own name, while plain auto-properties such as FromMenu, Pars and the notify fields
 * raise none.
 */
using System;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.MapModels;

namespace Drarinia.Client.Controls.Base
{
	public class UIBubblesModel : UIModel
	{
		private bool _BubblesStart;
		private bool _IsToNormalColor;

		public bool BubblesStart
		{
			get { return _BubblesStart; }
			set
			{
				_BubblesStart = value;
				RaisePropertyChanged("BubblesStart");
			}
		}

		/// <summary>
		/// Both flags start true and are set through their setters, so notifications fire during
		/// construction.
		/// </summary>
		public UIBubblesModel()
		{
			BubblesStart = true;
			IsToNormalColor = true;
		}

		public bool IsToNormalColor
		{
			get { return _IsToNormalColor; }
			set
			{
				_IsToNormalColor = value;
				RaisePropertyChanged("IsToNormalColor");
			}
		}
	}

	public class UILogoModel : UIModel
	{
		public bool IsToNormalColor
		{
			get { return _IsToNormalColor; }
			set
			{
				_IsToNormalColor = value;
				RaisePropertyChanged("IsToNormalColor");
			}
		}

		private bool _IsToNormalColor = false;

		/// <summary>
		/// Reassigns the false default through the setter, which raises a notification for
		/// IsToNormalColor.
		/// </summary>
		public UILogoModel()
		{
			IsToNormalColor = false;
		}
	}

	public class LoginInputUIModel : UIModel
	{
	}

	public class UIMenuModel : UIModel
	{
	}

	public class UITransModel : UIModel
	{
		public dynamic Pars { get; set; }
	}

	public class UINoneModel : UIModel
	{
	}

	public class UILogedMenuModel : UIModel
	{
		public bool FromMenu { get; set; }

		/// <summary>
		/// Null by default; every assignment, including one to the current value, raises a FileType
		/// notification.
		/// </summary>
		public TransFileType? FileType
		{
			get { return _FileType; }
			set
			{
				_FileType = value;
				RaisePropertyChanged("FileType");
			}
		}

		private TransFileType? _FileType = default(TransFileType?);
	}

	public class UIDefaultLogoModel : UIModel
	{
	}

	public class UIRightConnectingModel : UIModel
	{
	}

	public class UIRightGridModel : UIModel
	{
	}

	public class UILeftGridModel : UIModel
	{
	}

	public class UITopGridModel : UIModel
	{
	}

	public class UILogoModel1 : UIModel
	{
	}

	public class UILogoModel2 : UIModel
	{
	}

	public class UILogoModel3 : UIModel
	{
	}

	public class UILogoModel4 : UIModel
	{
	}

	public class UILogoModel5 : UIModel
	{
	}

	public class UIFiveModel : UIModel
	{
	}

	public class UIFireLogoModel : UIModel
	{
	}

	public class UIFireSGLogoModel : UIModel
	{
	}

	public class UIFourMenuModel : UIModel
	{
	}

	public class UICornerModel : UIModel
	{
	}

	public class SmallNotifyUIModel : UIModel
	{
		/// <summary>
		/// Stamped once at construction with local time as year-month-day hours:minutes:seconds, a
		/// space, then a dot and milliseconds.
		/// </summary>
		public string Time { get; set; } = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss .fff");

		public NotifyType NotifyType { get; set; }

		public string Message { get; set; }
	}

	public class TranslatelNotifyUIModel : SmallNotifyUIModel
	{
	}
}
