/*
 * Runs probes against a camera through a SendCamCmd without blocking the caller, using
 * asynchronous delegate calls. The device check is a chain of three calls: device type, then audio
 * enable, which also serves as the login test, then image format. An AsyncDeviceState is passed
 * along the chain, and the chain hands off to the caller's callback early when a step fails;
 * EndCheckDevice gathers the results into a CheckDeviceResult. The audio and MAC checks are single
 * calls. Each Begin method first cancels the previous operation, waits for that operation's End
 * method to signal its event, and then stores the new SendCamCmd in the shared scCmd field.
 */
using System;
using System.Threading;
using System.CodeDom.Compiler;
using IPSurveillance.Utils;
using System.Runtime.Remoting.Messaging;

namespace IPSurveillance.Devices
{
    public class PreCheckDevice : IDisposable
    {
        /// <summary>
        /// Command object of the operation in progress; while it is non-null a Cancel method can
        /// try to abort it, and every End method clears it.
        /// </summary>
        private SendCamCmd scCmd;
        /// <summary>
        /// Set by BeginCheckDevice and copied into the result by EndCheckDevice.
        /// </summary>
        private int miChannelID;

        /// <summary>
        /// Each event starts unsignaled, is set by the matching End method and is waited on by the
        /// matching Cancel method after an accepted abort.
        /// </summary>
        private ManualResetEvent WaitAbortCheckDevice = new ManualResetEvent(false);
        private ManualResetEvent WaitAbortCheckAudio = new ManualResetEvent(false);
        private ManualResetEvent WaitAbortGetMacAddr = new ManualResetEvent(false);

        public PreCheckDevice()
        {
            scCmd = null;
        }

        //Check Async Device
        private delegate SendCamCmd.CmdResult GetAudioEnableDelegate(out bool bAudioEnable);
        private delegate SendCamCmd.CmdResult GetDeviceTypeDelegate(out DeviceType dtype);
        private delegate SendCamCmd.CmdResult GetSupportFormatDelegate(out CamImageSupportFormat imgFormat);
        private delegate SendCamCmd.CmdResult GetMacAddrDelegate(out string strMACAddr);

        /// <summary>
        /// Travels as the AsyncState of every step in the device check, so later steps and
        /// EndCheckDevice can still reach the caller's callback and state.
        /// </summary>
        public class AsyncDeviceState
        {
            public AsyncCallback originalCallback;
            public object originalState;
            public DeviceType deviceType;
            public bool checkMCResult;
            public bool authorityResult;
            public bool audioEnable;
            public string chkMessage;
        }

        public IAsyncResult BeginCheckDevice(int intChannelID, SendCamCmd scc, 
                                            AsyncCallback callback, object asyncState)
        {
            // Any earlier check is aborted first, and if the abort is accepted this waits until
            // that check's EndCheckDevice has run.
            CancelCheckDevice();

            miChannelID = intChannelID;
            scCmd = scc;

            AsyncDeviceState devst = new AsyncDeviceState();
            devst.originalCallback = callback;
            devst.originalState = asyncState;
            // These defaults mean "failed", so a chain that stops early reports an unsupported
            // device with no authority.
            devst.deviceType = DeviceType.UNKNOW;
            devst.checkMCResult = false;
            devst.authorityResult = false;
            devst.audioEnable = false;
            devst.chkMessage = "";

            DeviceType dtype;
            GetDeviceTypeDelegate getDeviceTypeDelegate = new GetDeviceTypeDelegate(scCmd.GetDeviceType);

            AsyncCallback callbackDeviceType = new AsyncCallback(ResultsDeviceTypeCB);

            // The IAsyncResult returned here belongs only to the first step; the caller's callback
            // later receives the IAsyncResult of whichever step ended the chain, and
            // EndCheckDevice must be given that one.
            return (getDeviceTypeDelegate.BeginInvoke(out dtype, callbackDeviceType, devst));
        }

        private void ResultsDeviceTypeCB(IAsyncResult ar)
        {
            DeviceType dType;
            GetDeviceTypeDelegate getDeviceTypeDelegate =
                (GetDeviceTypeDelegate) ((AsyncResult)ar).AsyncDelegate;
            // EndInvoke collects the out value and the command result of the finished device-type
            // call.
            SendCamCmd.CmdResult rltGetDeviceType = getDeviceTypeDelegate.EndInvoke(out dType, ar);

            AsyncDeviceState devst = (AsyncDeviceState)ar.AsyncState;

            devst.deviceType = dType;

            // NO_SUPPORT and UNKNOW both count as an unsupported device, even when the command
            // itself returned OK.
            if ((rltGetDeviceType == SendCamCmd.CmdResult.OK)
                && (dType != DeviceType.NO_SUPPORT )
                && (dType != DeviceType.UNKNOW))
            {
                devst.checkMCResult = true;

                bool bAudioEnable;
                GetAudioEnableDelegate getAudioEnableDelegate = new GetAudioEnableDelegate(scCmd.GetAudioEnable);

                AsyncCallback callbackCheckAudio = new AsyncCallback(ResultsCheckAudioCB);

                // The audio-enable call is used as the login test: a result of OK sets
                // authorityResult in ResultsCheckAudioCB.
                getAudioEnableDelegate.BeginInvoke(out bAudioEnable, callbackCheckAudio, devst);
            }
            else
            {
                devst.checkMCResult = false;
                // The caller's callback gets the device-type step's IAsyncResult; EndCheckDevice
                // sees that it is not an image-format call, so the format stays UNKNOW.
                devst.originalCallback(ar);                
            }            
        }

        private void ResultsCheckAudioCB(IAsyncResult ar)
        {
            bool bAudioEnable;
            GetAudioEnableDelegate getAudioEnableDelegate =
                (GetAudioEnableDelegate) ((AsyncResult)ar).AsyncDelegate;
            SendCamCmd.CmdResult rltGetAudioEnable = getAudioEnableDelegate.EndInvoke(out bAudioEnable, ar);

            AsyncDeviceState devst = (AsyncDeviceState)ar.AsyncState;
            devst.audioEnable = bAudioEnable;

            if (rltGetAudioEnable == SendCamCmd.CmdResult.OK)
            {
                devst.authorityResult = true;

                CamImageSupportFormat camIsf;
                GetSupportFormatDelegate getSupportFormatDelegate = new GetSupportFormatDelegate(scCmd.GetImageFormat);
                // The caller's callback is attached directly to the image-format call, so
                // EndCheckDevice receives that call's IAsyncResult and can collect the format.
                AsyncCallback callbackImageFormat = new AsyncCallback(devst.originalCallback);
                getSupportFormatDelegate.BeginInvoke(out camIsf, callbackImageFormat, devst);
            }
            else
            {
                if (rltGetAudioEnable == SendCamCmd.CmdResult.UA)
                {
                    // UA is reported as unauthorized; any other result adds its enum name in front
                    // of ":Connect Failure.".
                    devst.chkMessage = "Unauthorized.";
                }
                else
                {
                    devst.chkMessage = rltGetAudioEnable.ToString() + ":Connect Failure.";
                }
                devst.authorityResult = false;
                devst.originalCallback(ar);
            }
        }

        public void EndCheckDevice(out CheckDeviceResult chkResult, IAsyncResult asyncResult)
        {
            chkResult = new CheckDeviceResult(miChannelID);

            CamImageSupportFormat  cis = CamImageSupportFormat.UNKNOW;

            // The delegate type shows which step ended the chain; only the image-format step has a
            // format to collect.
            if (((AsyncResult)asyncResult).AsyncDelegate.GetType() == typeof(GetSupportFormatDelegate))
            {
                GetSupportFormatDelegate getSupportFormatDelegate =
                    (GetSupportFormatDelegate)((AsyncResult)asyncResult).AsyncDelegate;

                getSupportFormatDelegate.EndInvoke(out cis, asyncResult);
            }
                      
            AsyncDeviceState devst = (AsyncDeviceState)asyncResult.AsyncState;

            chkResult.intChannelID = miChannelID;
            chkResult.deviceType = devst.deviceType;
            chkResult.bSupportDevice = devst.checkMCResult;

            // Authority is reported only when a format came back; for example, if the audio call
            // returns OK but the format is UNKNOW, bAuthority is false.
            if (cis == CamImageSupportFormat.UNKNOW)
            {
                chkResult.bAuthority = false;
            }
            else
            {
                chkResult.bAuthority = devst.authorityResult;
            }
          

            chkResult.bAudioEnable = devst.audioEnable;
            chkResult.supImageFormat = cis;
            chkResult.chkMessage = devst.chkMessage;

            // Clearing scCmd means a later Cancel finds nothing to abort, and setting the event
            // releases a Cancel that is waiting.
            scCmd = null;
            WaitAbortCheckDevice.Set();
        }

        //Return: true:Has Canceled.
        public bool CancelCheckDevice()
        {
            bool bAbortReq = false;
            if(scCmd != null)
            {
                // True means the abort was accepted; in that case the wait below lasts until
                // EndCheckDevice runs.
                bAbortReq = scCmd.AbortRequest();
            }

            if (bAbortReq == true)
            {
                WaitAbortCheckDevice.WaitOne();
            }
            // Reset so that a signal left by an earlier End method does not release the next wait
            // too early.
            WaitAbortCheckDevice.Reset();

            return bAbortReq;
        }


        //Check Async Audio Enable
        public IAsyncResult BeginCheckAudio(SendCamCmd scc, AsyncCallback callback, object asyncState)
        {
            // Same cancel, then wait, then replace pattern as BeginCheckDevice, using the audio
            // event.
            CancelCheckAudio();

            scCmd = scc;

            bool bAudioEnable;
            GetAudioEnableDelegate getAudioEnableDelegate = new GetAudioEnableDelegate(scCmd.GetAudioEnable);

            // The caller's callback is passed straight through; EndCheckAudio must be given the
            // IAsyncResult that this callback receives.
            return (getAudioEnableDelegate.BeginInvoke(out bAudioEnable, callback, asyncState));
        }

        /// <summary>
        /// Must be called from the callback passed to BeginCheckAudio. As in EndCheckDevice,
        /// scCmd is cleared so a later Cancel sees nothing to abort, and setting
        /// WaitAbortCheckAudio releases any pending CancelCheckAudio wait.
        /// </summary>
        public void EndCheckAudio(out bool bAudioEnable, IAsyncResult ar)
        {
            GetAudioEnableDelegate getAudioEnableDelegate =
                (GetAudioEnableDelegate)((AsyncResult)ar).AsyncDelegate;
            // Only the flag is returned; the command result from EndInvoke is not passed on.
            getAudioEnableDelegate.EndInvoke(out bAudioEnable, ar);          
            scCmd = null;
            WaitAbortCheckAudio.Set();
        }

        //Return: true:Has Canceled.
        public bool CancelCheckAudio()
        {
            bool bAbortReq = false;
            if (scCmd != null)
            {
                bAbortReq = scCmd.AbortRequest();
            }

            if (bAbortReq == true)
            {
                WaitAbortCheckAudio.WaitOne();
            }
            WaitAbortCheckAudio.Reset();

            return bAbortReq;
        }

        //Check Async Get MacAddress
        public IAsyncResult BeginGetMacAddr(SendCamCmd scc, AsyncCallback callback, object asyncState)
        {
            // Cancels any MAC read in progress before reusing scCmd.
            CancelGetMacAddr();

            scCmd = scc;

            string strMac ;
            GetMacAddrDelegate getMacAddrDelegate = new GetMacAddrDelegate(scCmd.GetMAC);

            return (getMacAddrDelegate.BeginInvoke(out strMac, callback, asyncState));
        }

        /// <summary>
        /// Like EndCheckAudio, this clears scCmd and sets WaitAbortGetMacAddr to release a pending cancel.
        /// </summary>
        public void EndGetMacAddr(out string strMACAddr, IAsyncResult ar)
        {
            GetMacAddrDelegate getMacAddrDelegate =
                (GetMacAddrDelegate)((AsyncResult)ar).AsyncDelegate;
            // The command result is not returned; only the MAC string reaches the caller.
            getMacAddrDelegate.EndInvoke(out strMACAddr, ar); 
            scCmd = null;
            WaitAbortGetMacAddr.Set();
        }

        //Return: true:Has Canceled.
        public bool CancelGetMacAddr()
        {
            bool bAbortReq = false;
            if (scCmd != null)
            {
                bAbortReq = scCmd.AbortRequest();
            }

            if (bAbortReq == true)
            {
                WaitAbortGetMacAddr.WaitOne();
            }
            WaitAbortGetMacAddr.Reset();

            return bAbortReq;
        }

        /// <summary>
        /// Closes and clears the three events; it does not abort an operation that is still
        /// running.
        /// </summary>
        public void Dispose()
        {
            if (WaitAbortCheckDevice != null)
            {
                WaitAbortCheckDevice.Close();
                WaitAbortCheckDevice = null;
            }

            if (WaitAbortCheckAudio != null)
            {
                WaitAbortCheckAudio.Close();
                WaitAbortCheckAudio = null;
            }

            if (WaitAbortGetMacAddr != null)
            {
                WaitAbortGetMacAddr.Close();
                WaitAbortGetMacAddr = null;
            }
        }
    }
}
