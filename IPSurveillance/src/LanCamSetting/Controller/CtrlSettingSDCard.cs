/*
 * Sets up the storage settings controller for an SD card. After the base initialisation, it
 * switches the storage type to SD and selects the SD command names for record type, frame rate,
 * duration, insertion, free and used space, and count. On VS4 devices it also narrows the file
 * manager's filter.
 */
using ZalleRix.NoneSetting.MelralinLanCamFileManager;

namespace IPSurveillance.LanCamSetting.Controller
{
    public class CtrlSettingSDCard : CtrlSettingStorage
    {
        public CtrlSettingSDCard(LanCamCommonInfo info, LanCamCommunicate lanCamComm)
            : base(info, lanCamComm)
        {
        }

        private CtrlSettingSDCard()
        {
        }

        protected override void FixInitData()
        {
            // The base runs first, so the SD values assigned afterwards replace whatever it set.
            base.FixInitData();

            storageType = StorageType.Sd;
            GET_RECORD_TYPE = "sdrecordtype";
            SET_RECORD_TYPE = "setsdrecordtype";
            GET_FRAME_RATE = "sdrate";
            SET_FRAME_RATE = "setsdrate";
            GET_DURATION = "sdduration";
            SET_DURATION = "setsdduration";
            IS_INSERT = "sdinsert";
            GET_LEFT = "sdleft";
            GET_USED = "sdused";
            GET_COUNT = "sdcount";
            SET_COUNT = "setsdcount";

            //由于VS4重新规划了SDCard目录结构，所以过滤规则也要有所调整
            if (IsVS4())
            {
                try
                {
                    // If the filter is null or shorter than 15 characters, this throws and the
                    // empty catch leaves the existing filter unchanged.
                    string subFilter = commonInfo.sdFileFilter.Substring(15);
                    if (!LanCamSettingUtil.IsStrNull(subFilter))
                    {
                        lanCamFM.Filter = subFilter;
                    }
                }
                catch { }
            }
        }
    }
}
