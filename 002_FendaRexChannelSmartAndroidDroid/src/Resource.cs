using Android.Runtime;

namespace FendaRex.Elnovia.Droid
{
	public partial class Resource
	{
		public partial class Styleable
	
		{
			
			/// <summary>
			/// Private constructor keeps this holder from being instantiated.
			/// </summary>
			private Styleable()
			{
			}
		}
		
		public partial class Xml
		{
			// aapt resource value: 0x7F120000
			public const int file_paths = 2131886080;
			
			// aapt resource value: 0x7F120001
			public const int image_share_filepaths = 2131886081;
			
			// aapt resource value: 0x7F120002
			public const int network_security_config = 2131886082;
			
			// aapt resource value: 0x7F120003
			public const int RemoteConfig = 2131886083;
			
			// aapt resource value: 0x7F120004
			public const int standalone_badge = 2131886084;
			
			// aapt resource value: 0x7F120005
			public const int standalone_badge_gravity_bottom_end = 2131886085;
			
			// aapt resource value: 0x7F120006
			public const int standalone_badge_gravity_bottom_start = 2131886086;
			
			// aapt resource value: 0x7F120007
			public const int standalone_badge_gravity_top_start = 2131886087;
			
			// aapt resource value: 0x7F120008
			public const int standalone_badge_offset = 2131886088;
			
			// aapt resource value: 0x7F120009
			public const int xamarin_essentials_fileprovider_file_paths = 2131886089;
			
			/// <summary>
			/// The static constructor runs before any constant here is read and lets the Android
			/// runtime refresh the id values.
			/// </summary>
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private constructor keeps this holder of constants from being instantiated.
			/// </summary>
			private Xml()
			{
			}
		}
	}
}
