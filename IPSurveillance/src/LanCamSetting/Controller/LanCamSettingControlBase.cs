/*
 * Provides a WinForms base control for camera setting pages that ties child controls to camera
 * getter and setter commands. The main constructor builds maps from control name, setter command
 * and getter command to the child controls that implement ZalleRix.ILanCamSettingControl, and
 * subclasses adjust each stage through the virtual Fix hooks. ControlActive reads values from the
 * camera through lanCamComm, writes them into the controls via any formatter and records them in
 * pageDataStore. ApplyClick compares current control values with that record, sends only the
 * changed ones as setter commands and marks failed controls with the ErrorProvider.
 * CreateSetterDataStore reads pageDataStore, which only ControlActive creates, so ControlActive
 * has to run before ApplyClick.
 */
using IPSurveillance.Utils;
using System;
using System.Collections;
using System.Windows.Forms;
using static IPSurveillance.Utils.SendCamCmd;

namespace IPSurveillance.LanCamSetting.Controller
{
    public class LanCamSettingControlBase : UserControl
    {
		#region Vars
		
        /// <summary>
        /// Disposed in Dispose when non-null, so subclass designer code can register its components
        /// here.
        /// </summary>
        protected System.ComponentModel.Container components = null;

		protected LanCamCommonInfo commonInfo;

		/// <summary>
		/// Maps a control name to its control; filled by CreateControlMap and, on lookups, by
		/// GetControlByName.
		/// </summary>
		private IDictionary controlMap;

		/// <summary>
		/// Maps a getter command string to its control; Hashtable.Add throws when two controls
		/// share a command.
		/// </summary>
		private IDictionary getterCommandMap;

		private IDictionary setterCommandMap;

		private ErrorProvider errorProvider;

		/// <summary>
		/// Holds every control given an error so DisposeAllError can clear them all in one pass.
		/// </summary>
		private IList errorList;

		/// <summary>
		/// Maps a control name to the last value read from or accepted by the camera; stays null
		/// until the first ControlActive.
		/// </summary>
		private IDictionary pageDataStore;

		protected LanCamCommunicate lanCamComm;
		#endregion

		#region Constructor
		/// <summary>
		/// Order matters: the maps must exist before anything registers, and CreateControlMap
		/// searches the child controls, so it only works after InitializeComponent has created
		/// them.
		/// </summary>
		public LanCamSettingControlBase(LanCamCommonInfo commonInfo, LanCamCommunicate lanCamComm)
		{
			this.commonInfo = commonInfo;
			this.lanCamComm = lanCamComm;
			init();
			InitializeComponent();
			InitData();
			CreateControlMap();
		}

		/// <summary>
		/// Sets no fields, so the maps, error provider and commonInfo all stay null on an instance
		/// built this way.
		/// </summary>
		protected LanCamSettingControlBase()
		{			
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Abstract Methods
		protected virtual void InitializeComponent()
		{
		}

		protected virtual void InitData()
		{			
		}

		protected virtual void FixControlMap()
		{			
		}

		protected virtual void FixGetterDataStoreSend(IList getterList)
		{			
		}

		protected virtual void FixGetterDataStoreReceive(IDictionary getterDS)
		{			
		}

		protected virtual void FixSetterDataStoreSend(IDictionary setterDS)
		{			
		}

		protected virtual void FixSetterDataStoreReceive(IDictionary resultDS)
		{			
		}

		protected virtual void FixUpdatePage()
		{			
		}

		/// <summary>
		/// Returning false makes ApplyClick do nothing, so a page must override this to send
		/// anything.
		/// </summary>
		protected virtual bool PageValidate()
		{
			return false;
		}
		#endregion
		
		#region Util Methods
		private void init()
		{
			this.controlMap = new Hashtable();
			this.getterCommandMap = new Hashtable();
			this.setterCommandMap = new Hashtable();
			this.errorProvider = new ErrorProvider();
			this.errorList = new ArrayList();
		}
		#endregion

		#region Protected Methods
		protected void ShowError(string ctrlName, string msg)
		{
			// The name goes through GetControlByName, so an unknown name shows no error.
			this.ShowError(this.GetControlByName(ctrlName), msg);
		}

		protected void ShowError(Control ctrl, string msg)
		{
			if (ctrl != null)
			{
				this.errorProvider.SetError(ctrl, msg);
				this.errorList.Add(ctrl);
			}
		}

		protected void DisposeError(string ctrlName)
		{
			this.DisposeError(this.GetControlByName(ctrlName));
		}

		protected void DisposeError(Control ctrl)
		{
			// An empty message removes the ErrorProvider icon from the control.
			this.errorProvider.SetError(ctrl, "");
		}

		protected void DisposeAllError()
		{
			foreach (Control o in this.errorList)
			{
				this.DisposeError(o);
			}
			this.errorList.Clear();
		}

		/// <summary>
		/// 使用Page中原始控制項的Name，取得該控制項。
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		protected Control GetControlByName(string name)
		{
			Control ctrl = null;
			// Looks in controlMap first. On a miss it searches the child tree, and registers the
			// hit only when it implements the interface, so a plain control is searched for again
			// on every call.
			if (!LanCamSettingUtil.IsStrNull(name))
			{
				ctrl = (Control)this.controlMap[name];
				if (ctrl == null)
				{
					ctrl = LanCamSettingUtil.FindControlByName(this, name);
					if (ctrl != null)
					{
						this.AddLanCamSettingControl(name, ctrl as ZalleRix.ILanCamSettingControl);
					}
				}
			}
			return ctrl;
		}

		/// <summary>
		/// 使用Page中SetterCommand，取得控制項。
		/// </summary>
		/// <param name="setterCommand"></param>
		/// <returns></returns>
		protected Control GetControlBySetterCommand(string setterCommand)
		{
			// The Hashtable indexer returns null for an unknown command.
			return (Control)this.setterCommandMap[setterCommand];
		}

		protected Control GetControlByGetterCommand(string getterCommand)
		{
			return (Control)this.getterCommandMap[getterCommand];
		}

		protected void AddLanCamSettingControl(string ctrlName)
		{
			this.AddLanCamSettingControl(ctrlName, this.GetControlByName(ctrlName) as ZalleRix.ILanCamSettingControl);
		}

		protected void AddLanCamSettingControl(string ctrlName, ZalleRix.ILanCamSettingControl lanCtrl)
		{
			if (!LanCamSettingUtil.IsStrNull(ctrlName) && lanCtrl != null)
			{
				// Hashtable.Add throws ArgumentException if the name is already registered, so
				// registering the same control twice fails here.
				this.controlMap.Add(ctrlName, lanCtrl);
				if (!LanCamSettingUtil.IsStrNull(lanCtrl.SetterCommand))
				{
					this.setterCommandMap.Add(lanCtrl.SetterCommand, lanCtrl);
				}
				if (!LanCamSettingUtil.IsStrNull(lanCtrl.GetterCommand))
				{
					this.getterCommandMap.Add(lanCtrl.GetterCommand, lanCtrl);
				}
			}
		}

		protected void DelLanCamSettingControl(string ctrlName)
		{
			this.DelLanCamSettingControl(ctrlName, this.GetControlByName(ctrlName) as ZalleRix.ILanCamSettingControl);
		}

		protected void DelLanCamSettingControl(string ctrlName, ZalleRix.ILanCamSettingControl lanCtrl)
		{
			if (!LanCamSettingUtil.IsStrNull(ctrlName) && lanCtrl != null)
			{
				// Hashtable.Remove ignores keys that are not present.
				this.controlMap.Remove(ctrlName);
				if (!LanCamSettingUtil.IsStrNull(lanCtrl.SetterCommand))
				{
					this.setterCommandMap.Remove(lanCtrl.SetterCommand);
				}
				if (!LanCamSettingUtil.IsStrNull(lanCtrl.GetterCommand))
				{
					this.getterCommandMap.Remove(lanCtrl.GetterCommand);
				}
			}
		}

		/// <summary>
		/// 取得ILanCamSettingControl的值。
		/// </summary>
		/// <param name="ctrl"></param>
		/// <returns></returns>
		protected string GetCommandValue(Control ctrl)
		{
			// A control without the interface falls back to its Text property.
			string result = "";
			if (ctrl != null)
			{
				ZalleRix.ILanCamSettingControl lanCtrl = ctrl as ZalleRix.ILanCamSettingControl;
				if(lanCtrl == null)
				{
					result = ctrl.Text;
				} 
				else
				{
					result = GetCommandValue(lanCtrl);
				}
			}
			return result;
		}

		/// <summary>
		/// 取得ILanCamSettingControl的值。
		/// </summary>
		/// <param name="lanCtrl"></param>
		/// <returns></returns>
		protected string GetCommandValue(ZalleRix.ILanCamSettingControl lanCtrl)
		{
			string result = "";
			if (lanCtrl != null)
			{
				ZalleRix.ILanCamSettingFormatter formatter = lanCtrl.LanCamFormatter;
				if (formatter == null)
				{
					result = lanCtrl.ControlValue;
				}
				else
				{
					// Convert turns the control's value into the command value, and
					// SetCommandValue uses Reverse for the opposite direction.
					result = formatter.Convert(lanCtrl.ControlValue);;
				}
			}
			return result;
		}

		/// <summary>
		/// 設定控制項的值。
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="httpValue"></param>
		protected void SetCommandValue(Control ctrl, string httpValue)
		{
			if (ctrl != null)
			{
				ZalleRix.ILanCamSettingControl lanCtrl = ctrl as ZalleRix.ILanCamSettingControl;
				if (lanCtrl == null)
				{
					ctrl.Text = httpValue;
				}
				else
				{
					this.SetCommandValue(lanCtrl, httpValue);
				}
			}
		}

		/// <summary>
		/// 設定控制項的值。
		/// </summary>
		/// <param name="lanCtrl"></param>
		/// <param name="httpValue"></param>
		protected void SetCommandValue(ZalleRix.ILanCamSettingControl lanCtrl, string httpValue)
		{
			if (lanCtrl != null)
			{
				ZalleRix.ILanCamSettingFormatter formatter = lanCtrl.LanCamFormatter;
				if (formatter == null)
				{
					lanCtrl.ControlValue = httpValue;
				}
				else
				{
					lanCtrl.ControlValue = formatter.Reverse(httpValue);;
				}
			}
		}

		/// <summary>
		/// 由ILanCamSettingControl Interface決定要收那些控制項的值。
		/// </summary>
		private void CreateControlMap()
		{
			// Every control that implements the interface is registered under its Name, and then
			// FixControlMap lets the subclass add or remove entries.
			IList ctrlList = LanCamSettingUtil.SearchLanCamSettingControl(this);
			foreach (Control o in ctrlList)
			{
				this.AddLanCamSettingControl(o.Name, o as ZalleRix.ILanCamSettingControl);
			}
			this.FixControlMap();
		}

		/// <summary>
		/// 建立存放Getter DataStore的資料結構。
		/// </summary>
		/// <returns></returns>
		private IList CreateGetterDataStore()
		{
			IList result = new ArrayList();
			// Every registered getter command goes into the request list; Hashtable key order is
			// unspecified, so the list order is not fixed.
			foreach (string key in this.getterCommandMap.Keys)
			{
				result.Add(key);
			}
			this.FixGetterDataStoreSend(result);
			return result;
		}

		/// <summary>
		/// 建立存放Setter DataStore的資料結構。
		/// 將Page DataStore中有異動的部份抽出來，
		/// 送類別中提供繼承的方法，讓繼承者修改，
		/// 修改玩後存入DataStore傳送給Prevoew。
		/// </summary>
		/// <param name="newPDS"></param>
		/// <returns></returns>
		private IDictionary CreateSetterDataStore(IDictionary newPDS)
		{
			Hashtable result = new Hashtable();
			IDictionaryEnumerator iter = newPDS.GetEnumerator();
			while (iter.MoveNext())
			{
				// A name missing from the snapshot gives null and is skipped, so controls
				// registered after the snapshot was made are never sent. Example: snapshot
				// "Bright"→"5" and current "7" add an entry keyed by that control's setter
				// command, holding "7" after formatting.
				string oldValue = (string)this.pageDataStore[iter.Key];
				if (oldValue != null && !oldValue.Equals(iter.Value))
				{					
					Control ctrl = this.GetControlByName((string)iter.Key);
					ZalleRix.ILanCamSettingControl lanCtrl = ctrl as ZalleRix.ILanCamSettingControl;
					if (lanCtrl != null && !LanCamSettingUtil.IsStrNull(lanCtrl.SetterCommand))
					{				
						result.Add(lanCtrl.SetterCommand, this.GetCommandValue(lanCtrl));
					}
				}
			}
			this.FixSetterDataStoreSend(result);
			return result;
		}

		/// <summary>
		/// 利用getterCommand設定controlMap中Control的值
		/// 並更新pageDataStore中與控制項關聯的值.
		/// </summary>
		/// <param name="getterDS"></param>
		private void ProcessGetterDataStore(IDictionary getterDS)
		{
			IDictionaryEnumerator iter = getterDS.GetEnumerator();
			while (iter.MoveNext())
			{
				// Reply keys without a registered control are skipped here but still reach
				// FixGetterDataStoreReceive.
				ZalleRix.ILanCamSettingControl lanCtrl = (ZalleRix.ILanCamSettingControl)this.getterCommandMap[iter.Key];
				if (lanCtrl != null)
				{
					string newValue = (string)iter.Value;
					// A null or empty reply leaves both the control and its snapshot entry
					// unchanged.
					if (!LanCamSettingUtil.IsStrNull(newValue))
					{
						try
						{
							this.SetCommandValue(lanCtrl, newValue);
						}
						catch
						{							
						}
						// Runs even when SetCommandValue threw, so the snapshot records whatever
						// value the control actually holds.
						this.UpdatePDSByControl(lanCtrl);
					}
				}
			}
			this.FixGetterDataStoreReceive(getterDS);
		}

		/// <summary>
		/// 利用setterCommand設定controlMap中Control的值
		/// 並更新pageDataStore中與控制項關聯的值.
		/// </summary>
		/// <param name="resultDS"></param>
		private void ProcessSetterDataStore(IDictionary resultDS)
		{
			IDictionaryEnumerator iter = resultDS.GetEnumerator();
			bool hasError = false;
			while (iter.MoveNext())
			{
				// The reply maps each setter command to a CmdResult. OK updates the snapshot so
				// the value is not resent on the next Apply; any other result marks the control.
				ZalleRix.ILanCamSettingControl lanCtrl = (ZalleRix.ILanCamSettingControl)this.setterCommandMap[iter.Key];
				if (lanCtrl != null)
				{
					CmdResult value = (CmdResult)iter.Value;
					if (value == CmdResult.OK)
					{
						this.UpdatePDSByControl(lanCtrl);
					}
					else
					{
						this.ShowError((Control)lanCtrl, LanCamSettingUtil.GetCmdResultDetail(value));
						hasError = true;
					}
				}
			}
			// The throw comes after the loop so every failed control is marked first; on error
			// FixSetterDataStoreReceive is skipped, and ApplyClick shows the exception message.
			if (hasError)
			{
				throw new LorsaVex.Net.CommandProcessErrorException("Command process error.");
			}
			this.FixSetterDataStoreReceive(resultDS);
		}

		protected void UpdatePDSByControl(ZalleRix.ILanCamSettingControl lanCtrl)
		{
			// Keyed by control Name, the same key CreatePageDataStore and CreateSetterDataStore
			// use.
			this.UpdatePDS(((Control)lanCtrl).Name, this.GetCommandValue(lanCtrl));
		}

		protected void UpdatePDS(string key, string data)
		{
			this.pageDataStore[key] = data;
		}

		/// <summary>
		/// 將被控制項的值存放到PageDataStore中備用。
		/// </summary>
		protected IDictionary CreatePageDataStore()
		{
			IDictionary result = new Hashtable();
			// Takes the values through each control's formatter, so they compare directly with the
			// snapshot taken after reads.
			foreach (Control ctrl in this.controlMap.Values)
			{
				ZalleRix.ILanCamSettingControl lanCtrl = ctrl as ZalleRix.ILanCamSettingControl;
				if (lanCtrl != null)
				{
					result.Add(ctrl.Name, this.GetCommandValue(lanCtrl));
				}
			}
			return result;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 按下Apply後，需要做的動作。
		/// </summary>
		protected void ApplyClick()
		{
			// Old errors are cleared before validation so that errors PageValidate sets stay
			// visible.
			this.DisposeAllError();
			if (this.PageValidate())
			{
				this.Cursor = Cursors.WaitCursor; 
				IDictionary setterDataStore = CreateSetterDataStore(CreatePageDataStore());
				// An empty setter map means no control differs from the snapshot, so nothing is
				// sent.
				if (setterDataStore.Count == 0)
				{
					LanCamSettingUtil.ShowInfoMsg(this, IPSurveillance.CameraSetting.CamSettingsResource.ControlBaseM1);
				} 
				else if (this.lanCamComm == null)
				{
					LanCamSettingUtil.ShowErrorMsg(this, "LanCamCommunicate Object not set.");
				}
				else
				{
					try
					{
						// Returns setter command→CmdResult pairs, which ProcessSetterDataStore
						// checks against setterCommandMap.
						IDictionary result = this.lanCamComm.SetDataToLanCam(setterDataStore);
						this.ProcessSetterDataStore(result);
						this.FixUpdatePage();
						LanCamSettingUtil.ShowInfoMsg(this, IPSurveillance.CameraSetting.CamSettingsResource.ControlBaseM2);
					}
					catch (LorsaVex.Net.NetErrorException)
					{
						LanCamSettingUtil.ShowErrorMsg(this, IPSurveillance.CameraSetting.CamSettingsResource.ControlBaseM3);
					}
					catch (LorsaVex.Net.CommandProcessErrorException ex)
					{
						LanCamSettingUtil.ShowErrorMsg(this, ex.Message);
					}
				}
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// 進入該Page後，讓控制項取得Lan端的資料並更新。
		/// </summary>
		public void ControlActive()
		{
			this.Cursor = Cursors.WaitCursor; 
			// The snapshot is made once, from the control values before the first read; later
			// reads overwrite its entries one by one.
			if(this.pageDataStore == null)
			{
				this.pageDataStore = CreatePageDataStore();
			}
			if (this.lanCamComm == null)
			{
				LanCamSettingUtil.ShowErrorMsg(this, "LanCamCommunicate Object not set.");
			}
			else
			{
				try
				{
					// Reply maps getter command to the string value read from the camera.
					IDictionary getterResult = this.lanCamComm.GetDataFromLanCam(this.CreateGetterDataStore());
					this.ProcessGetterDataStore(getterResult);
					this.FixUpdatePage();
				}
				catch (LorsaVex.Net.NetErrorException)
				{
					// Resets the cursor before the message box opens, so the dialog does not show
					// the wait cursor; the later reset repeats it.
					this.Cursor = Cursors.Default; 
					LanCamSettingUtil.ShowErrorMsg(this, IPSurveillance.CameraSetting.CamSettingsResource.ControlBaseM3);
				}
			}
			this.Cursor = Cursors.Default; 
		}
		#endregion

		#region Protected Methods

		protected bool IsMpeg4()
		{
			// True for the seven device types listed; IsMpeg4Video also requires the MPEG4 video
			// format.
			return commonInfo.deviceType == DeviceType.MPEG4_IPCAM ||
					commonInfo.deviceType == DeviceType.MPEG4_IPCAM_W ||
					commonInfo.deviceType == DeviceType.MPEG4_WL_IPCAM ||
					commonInfo.deviceType == DeviceType.MPEG4_IPCAM_HQ ||
					commonInfo.deviceType == DeviceType.VS_1CH ||
					commonInfo.deviceType == DeviceType.VS_2111 ||
					commonInfo.deviceType == DeviceType.VS_2112;
		}

		protected bool IsMpeg4Video()
		{
			return this.IsMpeg4() && commonInfo.videoFormat == VideoFormat.MPEG4;
		}

		protected bool IsVS4()
		{
			return commonInfo.deviceType == DeviceType.VS_4CH;
		}
		#endregion
	}
}
