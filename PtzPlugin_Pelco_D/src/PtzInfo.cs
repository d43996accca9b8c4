/*
 * Builds Pelco-D camera control frames as hex text and wraps them in a "/vb.htm" query string,
 * with each public command member mapping one camera action to four command bytes. Every command
 * goes through getFullCommand, which picks rs485 or rs232 parameter names and asks getPelcoDCmd
 * for the seven-byte frame. The address byte and protocol are read each time a command is built,
 * so PtzID and PtzProtocolType must be set before commands are requested. A positive delay makes
 * the request carry a delay parameter and then a stop frame, which turns a move into a timed step.
 */
using System;
using PtzPluginInterface;

namespace PtzPlugin_Pelco_D
{
    public class PtzInfo:IPtzInfo
    {
        /// <summary>
        /// Address byte written into every frame; it starts at 1 and the PtzID setter keeps it
        /// within 1–255.
        /// </summary>
        private ushort intPtzID = 0x01;
        
        private PtzProtocol protocol = PtzProtocol.PTZRS485;//通讯协议，默认为RS485
        #region 生成PTZ自定义协议命令的函数
        /// <summary>
        /// b1 to b4 become frame bytes 2–5, and delay is only appended when above zero. Example:
        /// cmdStepUp at address 1 over RS485 yields
        /// "/vb.htm?language=ie&amp;rs485output=ff010008002029&amp;rs485delay=50&amp;rs485output=ff010000000001".
        /// </summary>
        private string getFullCommand(int b1,int b2,int b3,int b4,int delay)
        {
            string outputWhere = "";
            string delayWhere = "";
            string output = "/vb.htm?language=ie";
            //根据ptz通讯协议选择标准
            if (protocol == PtzProtocol.PTZRS485)
            {
                outputWhere = "&rs485output=";
                delayWhere = "&rs485delay=";
            }
            else
            {
                outputWhere = "&rs232output=";
                delayWhere = "&rs232delay=";
            }
            output += outputWhere;
            output += getPelcoDCmd(b1,b2,b3,b4);//添加ptz控制命令

            if(delay > 0)
            {
                output += delayWhere + delay;//添加延时命令后缀
                // The all-zero command frame stops motion once the delay ends, so the move lasts
                // only for the delay.
                output += outputWhere + getPelcoDCmd(0,0,0,0);//添加Stop命令
            }
            return output;
        }

        /// <summary>
        /// The frame is sync byte 0xff, the address, the four given bytes, then a checksum.
        /// Example: address 1 with bytes 00 08 00 20 gives ff010008002029.
        /// </summary>
        private string getPelcoDCmd(int b1, int b2, int b3, int b4)
        {
            string fullCommand = "";
            int[] cmdArray = new int[7];
            cmdArray[0] = 0xff;
            cmdArray[1] = intPtzID;
            cmdArray[2] = b1;
            cmdArray[3] = b2;
            cmdArray[4] = b3;
            cmdArray[5] = b4;
            int sum = 0;
            // The checksum covers bytes 1–5 and leaves out the 0xff sync byte. In the example,
            // 1+0+8+0+0x20 is 0x29.
            for (int i = 1; i < 6; i++)
            {
                sum += cmdArray[i];
            }
            cmdArray[6] = sum % 0x100;
            for (int i = 0; i < 7; i++)
            {
                // Each value is written as lowercase hex, padded to two digits, so 8 becomes "08".
                fullCommand += cmdArray[i].ToString("x").PadLeft(2, '0');
            }
            return fullCommand;
        }
        #endregion
        #region 实现接口
        public System.String PtzModelName
        {
            get { return "Pelco-D"; }
        }

        public UInt16 MinPtzID
        {
            get { return 1; }
        }

        public UInt16 MaxPtzID
        {
            get { return 255; }
        }

        public UInt16 PtzID
        {
            get
            {
                return intPtzID;
            }
            set
            {
                // Ids outside 1–255 throw, which keeps 0 out of the address byte.
                if(value<MinPtzID || value>MaxPtzID)
                {
                    throw new Exception("Set PtzID Error!");
                }
                intPtzID = value;
            }
        }

        public PtzProtocol PtzProtocolType
        {
            get
            {
                return protocol;
            }
            set
            {
                protocol = value;
            }
        }

        //云台上仰
        public string cmdTiltUp(int number)
        {
            // Tilt commands put the speed in the last byte, while pan commands put it in the byte
            // before.
            return getFullCommand(0, 0x08, 0, number, 0);
        }
        //云台下俯
        public string cmdTiltDown(int number)
        {
            return getFullCommand(0, 0x10, 0, number, 0);
        }
        //云台左转
        public string cmdPanLeft(int number)
        {
            return getFullCommand(0, 0x04, number, 0, 0);
        }
        //云台右转
        public string cmdPanRight(int number)
        {
            return getFullCommand(0, 0x02, number, 0, 0);
        }
        //步进向上仰动云台
        public string cmdStepUp
        {
            // Fixed speed 0x20 and delay 50 make the move a short step that is followed by a stop
            // frame.
            get { return getFullCommand(0, 0x08, 0, 0x20, 50); }
        }
        //步进向下俯动云台
        public string cmdStepDown
        {
            get { return getFullCommand(0, 0x10, 0, 0x20, 50); }
        }
        //步进向左转动PTZ
        public string cmdStepLeft
        {
            get { return getFullCommand(0, 0x04, 0x20, 0, 50); }
        }
        //步进向右转动PTZ
        public string cmdStepRight
        {
            get { return getFullCommand(0, 0x02, 0x20, 0, 50); }
        }

        //拉近镜头
        public string cmdZoomIn
        {
            get { return getFullCommand(0, 32, 0, 0, 0); }
        }
        //拉远镜头
        public string cmdZoomOut
        {
            get { return getFullCommand(0, 0x40, 0, 0, 0); }
        }
        //开大光圈
        public string cmdApertureEnlarge
        {
            get { return getFullCommand(0x2, 0, 0, 0, 0); }
        }
        //关小光圈
        public string cmdApertureDwindle
        {
            get { return getFullCommand(0x4, 0, 0, 0, 0); }
        }
        //聚焦远离
        public string cmdFocusFar
        {
            get { return getFullCommand(0, 128, 0, 0, 0); }
        }
        //聚焦靠近
        public string cmdFocusNear
        {
            get { return getFullCommand(0x1, 0, 0, 0, 0); }
        }

        //转动到预置点
        public string cmdGotoLocaion(int number)
        {
            // Preset commands share this layout with the preset number in the last byte: 0x7 moves
            // to it, 0x3 sets it and 0x5 deletes it.
            return getFullCommand(0, 0x7, 0x0, number, 0);
        }

        //设置预置点
        //parm:预置点号
        //return:命令字符串
        public string cmdSetLocation(int number)
        {
            return getFullCommand(0, 0x3, 0, number, 0);
        }
        //结束当前操作
        public string cmdEndOper(int number)
        {
            return getFullCommand(0, 0, 0, 0, 0);
        }
        //调出球机菜单
        public string cmdMenu
        {
            // Reuses the go-to-preset opcode 0x7 with a fixed number in place of the preset.
            get { return getFullCommand(0, 0x7, 0, 0x5f, 0); }
        }
        //删除预置点
        public string cmdLocationDelete(int number)
        {
            return getFullCommand(0, 0x5, 0, number, 0);
        }
        //云台自动扫描(水平)
        public string cmdAutoScan
        {
            get { return getFullCommand(0, 0x07, 0, 0x62, 0); }
        }
        //云台停止自动扫描
        public string cmdAutoScanStop
        {
            get { return getFullCommand(0, 0x7, 0, 0x60, 0); }
        }
        //启动巡航线路
        public string cmdPatternStart
        {
            get { return getFullCommand(0, 0x1f, 0, 0, 0); }
        }
        //停止巡航线路
        public string cmdPatternStop
        {
            get { return getFullCommand(0, 0x21, 0, 0, 0); }
        }
        //执行巡航线路
        public string cmdPatternRun
        {
            get { return getFullCommand(0, 0x23, 0, 0, 0); }
        }
        
        
        //翻转180度
        public string cmdFlip
        {
            get { return getFullCommand(0, 0x7, 0, 33, 0); }
        }
        //回到0度(或者原点)
        public string cmdZero
        {
            get { return getFullCommand(0, 0x7, 0, 34, 0); }
        }
        //向左上运动
        //parms: panspd:水平速度,tiltspd:竖直速度
        public string cmdTopLeft(int panspd,int tiltspd)
        {
            // Diagonal opcodes OR one tilt bit with one pan bit. Here 0xC is up (0x08) plus left
            // (0x04), with the pan speed before the tilt speed.
            return getFullCommand(0, 0xC, panspd, tiltspd, 0);
        }
        //向右上运动
        //parms: panspd:水平速度,tiltspd:竖直速度
        public string cmdTopRight(int panspd, int tiltspd)
        {
            // 0xA is up (0x08) plus right (0x02).
            return getFullCommand(0, 0xA, panspd, tiltspd, 0);
        }
        //向左下运动
        //parms: panspd:水平速度,tiltspd:竖直速度
        public string cmdBottomLeft(int panspd, int tiltspd)
        {
            // 0x14 is down (0x10) plus left (0x04).
            return getFullCommand(0, 0x14, panspd, tiltspd, 0);
        }
        //向右下运动
        //parms: panspd:水平速度,tiltspd:竖直速度
        public string cmdBottomRight(int panspd, int tiltspd)
        {
            // 0x12 is down (0x10) plus right (0x02).
            return getFullCommand(0, 0x12, panspd, tiltspd, 0);
        }
        #endregion 实现接口
        /// <summary>
        /// Shows the model name, for example where the plugin is listed as text.
        /// </summary>
        public override string ToString()
        {
            return PtzModelName;
        }
    }
}
