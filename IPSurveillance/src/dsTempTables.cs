/*
 * Column layouts for setting-screen lists: a device list table and two variants that each add
 * three bool flags. The data set itself holds no tables, so each table class is created on its
 * own.
 */
using System;
using System.Data;

namespace IPSurveillance
{
	/// <summary>
	/// 設定畫面用的暫存資料表：裝置清單，以及附加提示或通知欄位的清單。
	/// </summary>
	public class dsTempTables : DataSet
	{
		public class DVS_LISTDataTable : DataTable
		{
			public DVS_LISTDataTable() : this( "DVS_LIST" ) {}
			/// <summary>
			/// Subclasses pass their own table name. The six base columns come first and the
			/// subclass flags follow them.
			/// </summary>
			protected DVS_LISTDataTable( string name ) : base( name )
			{
				dsSetting.AddColumns( this, "CHANNEL_ID CH_SORT GROUP_SORT", typeof(int), 0 );
				dsSetting.AddColumns( this, "GROUP_NAME IP_ADDR DEVICE_TITLE", typeof(string), "" );
			}
		}

		public class CH_PROMPT_LISTDataTable : DVS_LISTDataTable
		{
			public CH_PROMPT_LISTDataTable() : base( "CH_PROMPT_LIST" )
			{
				dsSetting.AddColumns( this, "MOTION_BUZZER SENSOR_BUZZER ALARM_FOCUS", typeof(bool), false );
			}
		}

		public class CH_NOTICE_LISTDataTable : DVS_LISTDataTable
		{
			public CH_NOTICE_LISTDataTable() : base( "CH_NOTICE_LIST" )
			{
				dsSetting.AddColumns( this, "EMAIL_MOTION EMAIL_SENSOR EMAIL_FULL", typeof(bool), false );
			}
		}
	}
}
