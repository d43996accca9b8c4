/*
 * Loads key=value text resources from a file named after an id and returns them by key, filling in
 * numbered placeholders. GetInstance looks the id up in the static table and otherwise builds a
 * new object, whose constructor reads the file. If reading throws, GetInstance hands back the
 * shared empty object with a false result. The static constructor builds that empty object before
 * the file suffix is set, which works only because the NULL id skips file reading.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace IPSurveillance {
	/// <summary>
	/// 应用程序设置里读取信息
	/// </summary>
	internal class AppSetting {
		#region 成员变量
		//默认id
		public const string DEFAULT_APPSETTING_ID = "app";
		public const string DEFAULT_EMPTY_APPSETTING_ID = "NULL";
		private static string mFileSecondName;
		//名称-AppStringSetting对象
		private static Hashtable mAppSettingSet;
		//字符串对应表
		private Hashtable mStringSet = new Hashtable();

		/// <summary>
		/// Built from the NULL id, so it holds no strings and GetString on it always echoes the key
		/// back.
		/// </summary>
		public static readonly AppSetting DEFAULT_EMPTY_APPSETTING; 

		#endregion 成员变量

		/// <summary>
		/// 构造函数
		/// </summary>
		static AppSetting() {
			mAppSettingSet = new Hashtable();
			//初始化默认对象
			GetInstance(ref DEFAULT_EMPTY_APPSETTING, DEFAULT_EMPTY_APPSETTING_ID);			
			//初始化文件后缀名
			mFileSecondName = ".txt";
		}

		#region 构造函数、初始化
		private AppSetting(string id) {
			Init(id);
		}

		private void Init(string id) {
			//读取文件
			CreateHashTable(id);
		}

		#region String

		/// <summary>
		/// 根据关键字获得信息
		/// </summary>
		public string GetString(string inKey) {
			return GetString(inKey, null);
		}

		/// <summary>
		/// 根据关键字获得信息
		/// </summary>
		public string GetString(string inKey, params string[] inValues) {
			string rValue = inKey;
			string tValue = (string)mStringSet[inKey];
			if(!global::Utils.StringUtil.IsStrNull(tValue)) {
				if(inValues != null && inValues.Length > 0) {
					for(int i = 0; i < inValues.Length; i ++) {
						// Each argument replaces its indexed placeholder, e.g. stored "Port {0} of
						// {1}" with values "80" and "2" gives "Port 80 of 2"; placeholders without
						// an argument stay as written.
						tValue = tValue.Replace("{" + i + "}", inValues[i]);
					}
				}
				rValue = tValue;
			}
			return rValue;
		}
		#endregion String
		#endregion 构造函数、初始化

		#region 静态方法

		/// <summary>
		/// 获得对象，如果为空，则返回默认对象
		/// </summary>
		public static bool GetInstance(ref AppSetting appSetting) {
			return GetInstance(ref appSetting, DEFAULT_APPSETTING_ID);
		}
		/// <summary>
		/// 获得对象，如果为空，则返回默认对象
		/// </summary>
		public static bool GetInstance(ref AppSetting appSetting, string id) {
			bool rValue = true;
			AppSetting tAppSetting = null;
			//如果id为null，从hashtable中取下来会报错
			if(global::Utils.StringUtil.IsStrNull(id)) {
				// An empty id then reads a file named just .txt.
				id = "";
			}
			tAppSetting = mAppSettingSet[id] as AppSetting;
			if(tAppSetting == null) {
				//没有已创建好的对象，则创建
				try {
					tAppSetting = new AppSetting(id);
				} catch(Exception) {
					// Any failure while reading, such as a missing file, turns into the empty
					// object and a false result instead of an exception.
					tAppSetting = DEFAULT_EMPTY_APPSETTING;
					rValue = false;
				}
			}
			//返回
			appSetting = tAppSetting; 
			return rValue;
		}

		#endregion 静态方法

		#region 私有方法
		
		#region 从文件里读取
		/// <summary>
		/// 从文件里创建hash表(StringSet)
		/// </summary>
		private void CreateHashTable(string id) {
			if(DEFAULT_EMPTY_APPSETTING_ID.Equals(id)) {
				//如果是默认值，则返回空
				mStringSet.Clear();
				return;
			}

			/*读取文件*/
			/*
			 * 先打开文件
			 * 
			 * 读取文件
			 * */
			StreamReader reader = null;
			try {
				// The path is relative to the working directory, e.g. id app reads app.txt as
				// UTF-8.
				string filePath = ".\\" + id + mFileSecondName;
				reader = new StreamReader(new FileStream(filePath, FileMode.Open), Encoding.UTF8);
				//--条件
				char SEPARATOR = '=';
				char ANNOTATE = ';';
				int index = 0;
				int iAnnotate = 0;
				string key = null;
				string value = null;
				string line;
				//--如果表不为空，清空
				if(mStringSet != null) {
					mStringSet.Clear();
				}
				while(reader.Peek() != -1) {
					//--------每次读取一行
					line = reader.ReadLine();

					iAnnotate = line.IndexOf(ANNOTATE);
					// Only a semicolon in the first column marks a comment; an indented one does
					// not.
					if(iAnnotate == 0) {
						//是注释
						continue;
					}
					index = line.IndexOf(SEPARATOR);
					// Skips lines with no '=' and lines whose key would be empty. The split is at
					// the first '=', so "url = a=b" stores key url with value a=b, and a repeated
					// key keeps its last value.
					if(index <= 0) {
						//该行没有数据
						continue;
					}
					//先获取到关键字
					key = line.Substring(0, index);
					key = key.Trim();
					//然后获取到值
					index ++;
					value = line.Substring(index);
					value = value.Trim();
					mStringSet[key] = value;
				}
			} finally {
				try {
					// reader is still null if opening failed; the exception from Close is
					// swallowed so the open error is the one that propagates.
					reader.Close();
				} catch(Exception) {
					;
				}
			}
		}
		#endregion 从文件里读取

		#endregion 私有方法
	}
}
