/*
 * A hand-written typed data set with six tables. AddColumns gives every column a default, the
 * keyed tables have typed row classes, and three relations tie SCHEDULER, DIVISION_SET and
 * SEQ_VIEWS_SET rows to a WORK_DEVICE row by CHANNEL_ID. The field initializers build the tables
 * before the constructor runs. The constructor then adds the plain tables' columns, registers
 * every table, and only after that adds the relations. New devices get negative temporary ids,
 * which the relations carry into their child rows.
 */
using System;
using System.Collections;
using System.Data;

namespace IPSurveillance
{
	/// <summary>
	/// 裝置設定資料集：DeviceManager 由資料庫載入的分組、裝置、排程與畫面配置。
	/// </summary>
	public class dsSetting : DataSet
	{
		/// <summary>
		/// DIVISION_MODE and SEQ_VIEWS_SET are plain tables with no typed rows, so their columns
		/// are added in the constructor.
		/// </summary>
		public readonly DataTable DIVISION_MODE = new DataTable( "DIVISION_MODE" );
		public readonly DEVICE_GROUPDataTable DEVICE_GROUP = new DEVICE_GROUPDataTable();
		public readonly WORK_DEVICEDataTable WORK_DEVICE = new WORK_DEVICEDataTable();
		public readonly SCHEDULERDataTable SCHEDULER = new SCHEDULERDataTable();
		public readonly DIVISION_SETDataTable DIVISION_SET = new DIVISION_SETDataTable();
		public readonly DataTable SEQ_VIEWS_SET = new DataTable( "SEQ_VIEWS_SET" );

		public dsSetting()
		{
			DataSetName = "dsSetting";
			AddColumns( DIVISION_MODE, "DIVISION_CODE", typeof(string), "" );
			AddColumns( SEQ_VIEWS_SET, "DIVISION_CODE", typeof(string), "" );
			// SEQ_VIEWS_SET ends up with DIVISION_CODE, SCREEN_ID, CHANNEL_ID and DWELL_TIME in
			// that order, and it has no primary key.
			AddColumns( SEQ_VIEWS_SET, "SCREEN_ID CHANNEL_ID DWELL_TIME", typeof(int), 0 );
			// The tables must belong to this data set before the relations below are added,
			// because a relation can only join columns of tables in the same data set.
			Tables.AddRange( new DataTable[] { DIVISION_MODE, DEVICE_GROUP, WORK_DEVICE, SCHEDULER, DIVISION_SET, SEQ_VIEWS_SET } );
			// 新增裝置後寫回的 CHANNEL_ID 經由關聯串接至子資料列；刪除裝置時一併刪除子資料列。
			DataColumn id = WORK_DEVICE.Columns["CHANNEL_ID"];
			// Each relation adds a foreign-key check, so a child row can only hold the CHANNEL_ID
			// of an existing WORK_DEVICE row. The parent side is already unique because it is the
			// primary key.
			Relations.Add( "WORK_DEVICE_SCHEDULER", id, SCHEDULER.Columns["CHANNEL_ID"] );
			Relations.Add( "WORK_DEVICE_DIVISION_SET", id, DIVISION_SET.Columns["CHANNEL_ID"] );
			Relations.Add( "WORK_DEVICE_SEQ_VIEWS_SET", id, SEQ_VIEWS_SET.Columns["CHANNEL_ID"] );
		}

		/// <summary>
		/// 依名稱(以空白分隔)加入同型別的欄位，預設值避免新資料列為 DBNull。
		/// </summary>
		internal static void AddColumns( DataTable t, string names, Type type, object defaultValue )
		{
			// Names are split on single spaces, so "PORT RECORD_MODE" makes two columns of the
			// given type, each defaulting to defaultValue. A name already in the table throws.
			foreach ( string name in names.Split( ' ' ) )
				t.Columns.Add( name, type ).DefaultValue = defaultValue;
		}

		/// <summary>
		/// Groups are keyed by GROUP_NAME. Under the default case-insensitive comparison, "Lobby"
		/// and "LOBBY" count as the same group.
		/// </summary>
		public class DEVICE_GROUPDataTable : DataTable, IEnumerable
		{
			public DEVICE_GROUPDataTable() : base( "DEVICE_GROUP" )
			{
				AddColumns( this, "GROUP_NAME", typeof(string), "" );
				AddColumns( this, "GROUP_SORT", typeof(int), 0 );
				PrimaryKey = new DataColumn[] { Columns["GROUP_NAME"] };
			}
			/// <summary>
			/// Returns null when no row has that name.
			/// </summary>
			public DEVICE_GROUPRow FindByGROUP_NAME( string GROUP_NAME ) { return (DEVICE_GROUPRow)Rows.Find( GROUP_NAME ); }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override Type GetRowType() { return typeof(DEVICE_GROUPRow); }
			/// <summary>
			/// These two overrides make both NewRow and loaded rows DEVICE_GROUPRow, which the cast
			/// in FindByGROUP_NAME relies on.
			/// </summary>
			protected override DataRow NewRowFromBuilder( DataRowBuilder builder ) { return new DEVICE_GROUPRow( builder ); }
		}

		public class DEVICE_GROUPRow : DataRow
		{
			internal DEVICE_GROUPRow( DataRowBuilder rb ) : base( rb ) {}
			/// <summary>
			/// The getters cast the cell directly, so a DBNull in it, such as a NULL loaded from
			/// the database, throws. New rows start from the column defaults instead.
			/// </summary>
			public string GROUP_NAME { get { return (string)this["GROUP_NAME"]; } set { this["GROUP_NAME"] = value; } }
			public int GROUP_SORT { get { return (int)this["GROUP_SORT"]; } set { this["GROUP_SORT"] = value; } }
		}

		public class WORK_DEVICEDataTable : DataTable, IEnumerable
		{
			public WORK_DEVICEDataTable() : base( "WORK_DEVICE" )
			{
				AddColumns( this, "CHANNEL_ID CH_SORT", typeof(int), 0 );
				AddColumns( this, "GROUP_NAME IP_ADDR ADMIN_PWD DEVICE_TITLE PTZ_MODEL", typeof(string), "" );
				// These columns are short, and the default is a boxed short to match the (short)
				// casts in WORK_DEVICERow.
				AddColumns( this, "PORT RECORD_MODE USE_QUOTA CONNECT_MODE SPECIFY_CH SCH_PMY_REC_MODE SCH_SEC_REC_MODE PTZ_ID PTZ_PROTOCOL", typeof(short), (short)0 );
				// The first part ends with a space, so the joined string keeps one space between
				// SCH_PMY_SENSOR_REC and SCH_SEC_MOTION_REC. Dropping that space would merge the
				// two into one column name.
				AddColumns( this, "MOTION_BUZZER SENSOR_BUZZER ALARM_FOCUS MOTION_REC SENSOR_REC SCH_DISABLE SCH_PMY_MOTION_REC SCH_PMY_SENSOR_REC " +
					"SCH_SEC_MOTION_REC SCH_SEC_SENSOR_REC PTZ_ENABLED EMAIL_MOTION EMAIL_SENSOR EMAIL_FULL IS_RECORDING", typeof(bool), false );
				// 自動編號：新資料列先取負值，存檔後由 @@IDENTITY 寫回。
				DataColumn id = Columns["CHANNEL_ID"];
				// AddColumns gave CHANNEL_ID a default of 0, which is cleared first because a
				// column cannot have both a default value and AutoIncrement.
				id.DefaultValue = DBNull.Value;
				id.AutoIncrement = true;
				// A seed and step of -1 number new rows -1, -2, -3 and so on until the saved id
				// replaces the value.
				id.AutoIncrementSeed = -1;
				id.AutoIncrementStep = -1;
				// The primary key makes CHANNEL_ID unique and non-null, and it is the parent key
				// of all three relations.
				PrimaryKey = new DataColumn[] { id };
			}
			public WORK_DEVICERow FindByCHANNEL_ID( int CHANNEL_ID ) { return (WORK_DEVICERow)Rows.Find( CHANNEL_ID ); }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override Type GetRowType() { return typeof(WORK_DEVICERow); }
			protected override DataRow NewRowFromBuilder( DataRowBuilder builder ) { return new WORK_DEVICERow( builder ); }
		}

		public class WORK_DEVICERow : DataRow
		{
			internal WORK_DEVICERow( DataRowBuilder rb ) : base( rb ) {}
			public int CHANNEL_ID { get { return (int)this["CHANNEL_ID"]; } set { this["CHANNEL_ID"] = value; } }
			public string GROUP_NAME { get { return (string)this["GROUP_NAME"]; } set { this["GROUP_NAME"] = value; } }
			public int CH_SORT { get { return (int)this["CH_SORT"]; } set { this["CH_SORT"] = value; } }
			public string IP_ADDR { get { return (string)this["IP_ADDR"]; } set { this["IP_ADDR"] = value; } }
			public short PORT { get { return (short)this["PORT"]; } set { this["PORT"] = value; } }
			public string ADMIN_PWD { get { return (string)this["ADMIN_PWD"]; } set { this["ADMIN_PWD"] = value; } }
			public string DEVICE_TITLE { get { return (string)this["DEVICE_TITLE"]; } set { this["DEVICE_TITLE"] = value; } }
			public bool MOTION_BUZZER { get { return (bool)this["MOTION_BUZZER"]; } set { this["MOTION_BUZZER"] = value; } }
			public bool SENSOR_BUZZER { get { return (bool)this["SENSOR_BUZZER"]; } set { this["SENSOR_BUZZER"] = value; } }
			public bool ALARM_FOCUS { get { return (bool)this["ALARM_FOCUS"]; } set { this["ALARM_FOCUS"] = value; } }
			public short RECORD_MODE { get { return (short)this["RECORD_MODE"]; } set { this["RECORD_MODE"] = value; } }
			public bool MOTION_REC { get { return (bool)this["MOTION_REC"]; } set { this["MOTION_REC"] = value; } }
			public bool SENSOR_REC { get { return (bool)this["SENSOR_REC"]; } set { this["SENSOR_REC"] = value; } }
			public short USE_QUOTA { get { return (short)this["USE_QUOTA"]; } set { this["USE_QUOTA"] = value; } }
			public short CONNECT_MODE { get { return (short)this["CONNECT_MODE"]; } set { this["CONNECT_MODE"] = value; } }
			public short SPECIFY_CH { get { return (short)this["SPECIFY_CH"]; } set { this["SPECIFY_CH"] = value; } }
			public bool SCH_DISABLE { get { return (bool)this["SCH_DISABLE"]; } set { this["SCH_DISABLE"] = value; } }
			public short SCH_PMY_REC_MODE { get { return (short)this["SCH_PMY_REC_MODE"]; } set { this["SCH_PMY_REC_MODE"] = value; } }
			public bool SCH_PMY_MOTION_REC { get { return (bool)this["SCH_PMY_MOTION_REC"]; } set { this["SCH_PMY_MOTION_REC"] = value; } }
			public bool SCH_PMY_SENSOR_REC { get { return (bool)this["SCH_PMY_SENSOR_REC"]; } set { this["SCH_PMY_SENSOR_REC"] = value; } }
			public short SCH_SEC_REC_MODE { get { return (short)this["SCH_SEC_REC_MODE"]; } set { this["SCH_SEC_REC_MODE"] = value; } }
			public bool SCH_SEC_MOTION_REC { get { return (bool)this["SCH_SEC_MOTION_REC"]; } set { this["SCH_SEC_MOTION_REC"] = value; } }
			public bool SCH_SEC_SENSOR_REC { get { return (bool)this["SCH_SEC_SENSOR_REC"]; } set { this["SCH_SEC_SENSOR_REC"] = value; } }
			public bool PTZ_ENABLED { get { return (bool)this["PTZ_ENABLED"]; } set { this["PTZ_ENABLED"] = value; } }
			public string PTZ_MODEL { get { return (string)this["PTZ_MODEL"]; } set { this["PTZ_MODEL"] = value; } }
			public short PTZ_ID { get { return (short)this["PTZ_ID"]; } set { this["PTZ_ID"] = value; } }
			public short PTZ_PROTOCOL { get { return (short)this["PTZ_PROTOCOL"]; } set { this["PTZ_PROTOCOL"] = value; } }
			public bool EMAIL_MOTION { get { return (bool)this["EMAIL_MOTION"]; } set { this["EMAIL_MOTION"] = value; } }
			public bool EMAIL_SENSOR { get { return (bool)this["EMAIL_SENSOR"]; } set { this["EMAIL_SENSOR"] = value; } }
			public bool EMAIL_FULL { get { return (bool)this["EMAIL_FULL"]; } set { this["EMAIL_FULL"] = value; } }
			public bool IS_RECORDING { get { return (bool)this["IS_RECORDING"]; } set { this["IS_RECORDING"] = value; } }
		}

		/// <summary>
		/// There is no primary key or typed row class here: rows are plain DataRow, and one device
		/// can have any number of schedule rows.
		/// </summary>
		public class SCHEDULERDataTable : DataTable
		{
			public SCHEDULERDataTable() : base( "SCHEDULER" )
			{
				AddColumns( this, "CHANNEL_ID", typeof(int), 0 );
				AddColumns( this, "BEGIN_DAY BEGIN_HOUR BEGIN_MINUTE END_DAY END_HOUR END_MINUTE", typeof(short), (short)0 );
			}
			public DataRow AddSCHEDULERRow( WORK_DEVICERow parent, short BEGIN_DAY, short BEGIN_HOUR, short BEGIN_MINUTE, short END_DAY, short END_HOUR, short END_MINUTE )
			{
				// The values fill the columns in the order the constructor made them, with
				// CHANNEL_ID first. The parent must already be in WORK_DEVICE, or the foreign-key
				// check rejects the row.
				return Rows.Add( parent.CHANNEL_ID, BEGIN_DAY, BEGIN_HOUR, BEGIN_MINUTE, END_DAY, END_HOUR, END_MINUTE );
			}
		}

		public class DIVISION_SETDataTable : DataTable
		{
			public DIVISION_SETDataTable() : base( "DIVISION_SET" )
			{
				AddColumns( this, "DIVISION_CODE", typeof(string), "" );
				AddColumns( this, "SCREEN_ID CHANNEL_ID", typeof(int), 0 );
				// There can be at most one row per DIVISION_CODE and SCREEN_ID pair: adding the
				// same code and screen 3 for a second device throws a constraint error.
				PrimaryKey = new DataColumn[] { Columns["DIVISION_CODE"], Columns["SCREEN_ID"] };
			}
			/// <summary>
			/// The key values are passed in PrimaryKey order, code first, and the method returns
			/// null if there is no match.
			/// </summary>
			public DIVISION_SETRow FindByDIVISION_CODESCREEN_ID( string DIVISION_CODE, int SCREEN_ID ) { return (DIVISION_SETRow)Rows.Find( new object[] { DIVISION_CODE, SCREEN_ID } ); }
			public DIVISION_SETRow AddDIVISION_SETRow( string DIVISION_CODE, int SCREEN_ID, WORK_DEVICERow parent )
			{
				// The cast holds because NewRowFromBuilder makes every row a DIVISION_SETRow. The
				// parent must already be in WORK_DEVICE.
				return (DIVISION_SETRow)Rows.Add( DIVISION_CODE, SCREEN_ID, parent.CHANNEL_ID );
			}
			protected override Type GetRowType() { return typeof(DIVISION_SETRow); }
			protected override DataRow NewRowFromBuilder( DataRowBuilder builder ) { return new DIVISION_SETRow( builder ); }
		}

		public class DIVISION_SETRow : DataRow
		{
			internal DIVISION_SETRow( DataRowBuilder rb ) : base( rb ) {}
			/// <summary>
			/// Only CHANNEL_ID has a typed property; the other columns are read through the
			/// indexer.
			/// </summary>
			public int CHANNEL_ID { get { return (int)this["CHANNEL_ID"]; } set { this["CHANNEL_ID"] = value; } }
		}
	}
}
