/*
 * Builds HTTP query strings that drive a DV840 pan/tilt/zoom unit, one string per camera action.
 * Each public command passes five byte values and an optional delay to getFullCommand. getdv840Cmd
 * turns the five values into a ten-digit lowercase hex code, which is appended after
 * "/vb.htm?language=ie&dv840output=". The instance holds an ID and a protocol setting, but no
 * command string reads them, so commands can be built in any order.
 */
using System;
using PtzPluginInterface;

namespace PtzPlugin_DV840
{
	/// <summary>
	/// 万能协议
	/// </summary>
	public class PtzInfo840  :IPtzInfo
	{
		private ushort intPtzID;
		private PtzProtocol protocol;

		public PtzInfo840()
		{
			// The ID defaults to 1, the lowest value the PtzID setter accepts.
			this.intPtzID = 1;
			this.protocol =PtzProtocol.Receiver;
		}

		#region 私有方法：
		private string getFullCommand(int b1,int b2,int b3,int b4,int b5,int delay)
		{
			string dv840str,delaystr,cmdOutput;
			dv840str="";
			cmdOutput="/vb.htm?language=ie";
			delaystr="";

			dv840str="&dv840output=";
			delaystr="&dv840delay=";

			cmdOutput+=dv840str;
			cmdOutput+=getdv840Cmd(b1,b2,b3,b4,b5);
			// A positive delay turns the command into a timed step: the delay field is followed by
			// a second, all-zero output. For example, cmdStepUp gives
			// "…&dv840output=a000080020&dv840delay=50&dv840output=0000000000".
			if(delay>0)
			{
				cmdOutput+=delaystr+delay;
				//恢复stop命令
				cmdOutput+=dv840str;
				cmdOutput+=getdv840Cmd(0,0,0,0,0);
			}
			return cmdOutput;
		}
		private string getdv840Cmd(int b1,int b2,int b3,int b4,int b5)
		{
			string tmp="";
			int [] arr = new int[5];

			arr[0]= b1;
			arr[1]= b2;
			arr[2]= b3;
			arr[3]= b4;
			arr[4]= b5;

			for(int i=0;i<5;i++)
			{
				// Values 0–255 yield exactly two hex digits, for example 8 becomes "08". Larger or
				// negative values yield more digits and shift every later field, so each argument
				// must stay within a byte.
				tmp+=arr[i].ToString("x").PadLeft(2,'0');
			}

			return tmp;
		}
		#endregion  

		#region 接口内容
		/// <summary>
		/// 云台型号
		/// </summary>
		public string PtzModelName
		{
			get{return "DV840";}

		}

		/// <summary>
		/// 可行"ToString()"获取
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.PtzModelName;
		}
		/// <summary>
		/// 云台协议类型
		/// </summary>
		public PtzProtocol PtzProtocolType
		{
			set 
			{
				this.protocol=value;
			}
			get 
			{
				return this.protocol;
			}
		}

		/// <summary>
		/// 云台设备ID的最小值
		/// </summary>
		public ushort MinPtzID
		{
			get {return 1;}
		}

		/// <summary>
		/// 云台设备ID的最大值
		/// </summary>
		public ushort MaxPtzID
		{
			get{return 255;}
		}

		/// <summary>
		/// 云台设备ID
		/// </summary>
		public ushort PtzID
		{
			set
			{
				// Zero and anything above 255 throw, so the stored ID always stays within 1–255.
				if(value<this.MinPtzID || value>this.MaxPtzID)
				{
					throw(new Exception("Set PtzID Error!"));
				}
				this.intPtzID=value;
			}
			get{return this.intPtzID;}
		}

		#region 命令转化的函数 string cmd***********************
		/// <summary>
		/// 垂直上升 *
		/// num:1-255
		/// </summary>
		public string cmdTiltUp(int number)
		{
			// The speed goes in the fifth value: cmdTiltUp(5) returns
			// "/vb.htm?language=ie&dv840output=a000080005". Pan commands put the speed in the
			// fourth value instead.
			return this.getFullCommand(0xA0,0,8,0,number,0);
		}

		/// <summary>
		/// 垂直下降 *
		/// num:1-255
		/// </summary>
		public string cmdTiltDown(int number)
		{
			return this.getFullCommand(0xA0,0,16,0,number,0);
		}

		/// <summary>
		/// 水平向左转动 *
		/// num:1-255
		/// </summary>
		public string cmdPanLeft(int number)
		{
			return this.getFullCommand(0xA0,0,4,number,0,0);
		}

		/// <summary>
		/// 水平向右转动 *
		/// num:1-255
		/// </summary>
		public string cmdPanRight(int number)
		{
			return this.getFullCommand(0xA0,0,2,number,0,0);
		}

		/// <summary>
		/// 步走向上*
		/// </summary>
		public string cmdStepUp
		{
			// The fixed speed is 32 (hex 20) and the delay is 50, so the move stops by itself
			// through the appended all-zero output.
			get{return this.getFullCommand(0xA0,0,8,0,32,50);}
		}

		/// <summary>
		/// 步走向下*
		/// </summary>
		public string cmdStepDown
		{
			get{return this.getFullCommand(0xA0,0,16,0,32,50);}
		}

		/// <summary>
		/// 步左转动*
		/// </summary>
		public string cmdStepLeft
		{
			get{return this.getFullCommand(0xA0,0,4,32,0,50);}
		}

		/// <summary>
		/// 步向右转动*
		/// </summary>
		public string cmdStepRight
		{
			get{return this.getFullCommand(0xA0,0,2,32,0,50);}
		}

		/// <summary>
		/// 视角拉近*
		/// </summary>
		public string cmdZoomIn
		{
			get{return this.getFullCommand(0xA0,0,32,0,0,0);}
		}

		/// <summary>
		/// 视角拉远*
		/// </summary>
		public string cmdZoomOut
		{
			get{return this.getFullCommand(0xA0,0,64,0,0,0);}
		}

		/// <summary>
		/// 光圈放大*
		/// </summary>
		public string cmdApertureEnlarge
		{
			get{return this.getFullCommand(0xA0,0x4,0,0,0,0);}
		}

		/// <summary>
		/// 光圈缩小*
		/// </summary>
		public string cmdApertureDwindle
		{
			get{return this.getFullCommand(0xA0,0x8,0,0,0,0);}
		}

		/// <summary>
		/// 聚焦放大*
		/// </summary>
		public string cmdFocusFar
		{
			// Focus uses a different lead byte (0x80), with the second value 0x1A and the third
			// value 1 for far or 0 for near.
			get{return this.getFullCommand(0x80,0x1A,0x1,0,0,0);} 
		}

		/// <summary>
		/// 聚焦缩小*
		/// </summary>
		public string cmdFocusNear
		{
			get{return this.getFullCommand(0x80,0x1A,0x0,0,0,0);}
		}
		/// <summary>
		/// 到指定位置 3 *
		/// </summary>
		public string cmdGotoLocaion(int number)
		{
			// Several commands share the third value 0x7 and pick the action through the fifth
			// value. Here that is the preset number; the menu, scan and flip commands use fixed
			// values.
			return this.getFullCommand(0xA0,0,0x7,0,number,0);
		}
		/// <summary>
		/// 设置指定位置 1 *
		/// </summary>
		public string cmdSetLocation(int number)
		{
			return this.getFullCommand(0xA0,0,0x3,0,number,0);
		}

		/// <summary>
		/// 删除指定位置 5 *
		/// </summary>
		public string cmdLocationDelete(int number)
		{
			return this.getFullCommand(0xA0,0,5,0,number,0);
		}

		/// <summary>
		/// 一项操作的结束 *
		/// </summary>
		public string cmdEndOper(int number)
		{
			// Case 1 gives the same lead as the focus commands, with 0x19 in place of 0x1A. Case 3
			// returns the same string as cmdPatternStop, and any other number gives lead 0xA0 with
			// all other values zero.
			switch(number)
			{
				case 1:
					return this.getFullCommand(0x80,0x19,0,0,0,0);
				case 3:
					return this.getFullCommand(0xA0,0,0x21,0,0,0);
				default:
					return this.getFullCommand(0xA0,0,0,0,0,0);
			}
		}

		/// <summary>
		/// 显示菜单 8 *
		/// </summary>
		public string cmdMenu
		{
			get
			{
				return this.getFullCommand(0xA0,0,0x7,0,0x5F,0);
			}
		}

		/// <summary>
		/// 自动扫描 11 *
		/// </summary>
		public string cmdAutoScan
		{
			get
			{
				return this.getFullCommand(0xA0,0,0x7,0,0x62,0);
			}
		}
		/// <summary>
		/// 停止自动扫描 12 *
		/// </summary>
		public string cmdAutoScanStop
		{
			get{return this.getFullCommand(0xA0,0,0x7,0,0x60,0);}
		}

		/// <summary>
		///启动巡视轨道 *
		/// </summary>
		public string cmdPatternStart
		{
			get{return this.getFullCommand(0xA0,0,0x1F,0,0,0);}
		}

		/// <summary>
		/// 终止巡视轨道 *
		/// </summary>
		public string cmdPatternStop
		{
			get{return this.getFullCommand(0xA0,0,0x21,0,0,0);}
		}

		/// <summary>
		/// 巡视轨道 20 *
		/// </summary>
		public string cmdPatternRun
		{
			get{return this.getFullCommand(0xA0,0,0x23,0,0,0);}
		}

		/// <summary>
		/// 转180 *
		/// </summary>
		public string cmdFlip
		{
			get{ return this.getFullCommand(0xA0,0,0x7,0,0x21,0);}
		}

		/// <summary>
		/// 回归预置位置即水平色标  *
		/// </summary>
		public string cmdZero
		{
			get{ return this.getFullCommand(0xA0,0,0x7,0,0x22,0);}
		}
		/// <summary>
		/// 右下方向 *
		/// </summary>
		public string cmdBottomRight(int panspd,int tiltspd)
		{
			// The direction value joins the single-axis bits: 0x12 is down (16) plus right (2).
			// Likewise 0x14 is down plus left, 0x0A is up plus right and 0x0C is up plus left. Pan
			// speed fills the fourth value and tilt speed the fifth.
			return this.getFullCommand(0xA0,0,0x12,panspd,tiltspd,0);
		}

		/// <summary>
		/// 左下方向 *
		/// </summary>
		public string cmdBottomLeft(int panspd,int tiltspd)
		{
			return this.getFullCommand(0xA0,0,0x14,panspd,tiltspd,0);
		}
		/// <summary>
		/// 右上方向 *
		/// </summary>
		public string cmdTopRight(int panspd,int tiltspd)
		{
			return this.getFullCommand(0xA0,0,0x0A,panspd,tiltspd,0);
		}

		/// <summary>
		/// 左上方向 *
		/// </summary>
		public string cmdTopLeft(int panspd,int tiltspd)
		{
			return this.getFullCommand(0xA0,0,0x0C,panspd,tiltspd,0);
		}


		#endregion



		#endregion
	}
}
