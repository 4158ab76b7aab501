/*
 * State for a floating window. It holds a popularity count kept as a string, check and enable
 * flags for the screen, in-camera and out-camera options, check flags for the beauty, chat,
 * cbTalleNix and QR code options, and whether a menu is open. The class derives from
 * NotificationBase, but no setter raises a change notification. A binding therefore picks up a
 * value when it first reads it or when the bound control writes back, not when code assigns it
 * later.
 */
using System.Windows;

namespace MivaTro.Model
{
    public class FrogWinData : NotificationBase
    {
        /// <summary>
        /// Held as a string, so any number formatting is done by whoever assigns it.
        /// </summary>
        private string _LivePopularityCount;
        public string LivePopularityCount
        {
            get { return _LivePopularityCount; }
            set { _LivePopularityCount = value; }
        }



        private bool _CBScreenChecked;
        private bool _CBInCameraChecked;
        private bool _CBOutCameraChecked;

        public bool CBScreenChecked
        {
            get { return _CBScreenChecked; }
            set { _CBScreenChecked = value; }
        }

        public bool CBInCameraChecked
        {
            get { return _CBInCameraChecked; }
            set { _CBInCameraChecked = value; }
        }

        public bool CBOutCameraChecked
        {
            get { return _CBOutCameraChecked; }
            set { _CBOutCameraChecked = value; }
        }

        private bool _CBScreenEnable;

        public bool CBScreenEnable
        {
            get { return _CBScreenEnable; }
            set { _CBScreenEnable = value; }
        }
        private bool _CBInCameraEnable;

        public bool CBInCameraEnable
        {
            get { return _CBInCameraEnable; }
            set { _CBInCameraEnable = value; }
        }
        private bool _CBOutCameraEnable;
        public bool CBOutCameraEnable
        {
            get { return _CBOutCameraEnable; }
            set { _CBOutCameraEnable = value; }
        }

        private bool _cbBeautyChecked;
        public bool cbBeautyChecked
        {
            get { return _cbBeautyChecked; }
            set { _cbBeautyChecked = value; }
        }

        private bool _cbChatChecked;

        public bool cbChatChecked
        {
            get { return _cbChatChecked; }
            set { _cbChatChecked = value; }
        }
        private bool _cbTalleNixChecked;

        public bool cbTalleNixChecked
        {
            get { return _cbTalleNixChecked; }
            set { _cbTalleNixChecked = value; }
        }
        private bool _cbQRCodeChecked;

        public bool cbQRCodeChecked
        {
            get { return _cbQRCodeChecked; }
            set { _cbQRCodeChecked = value; }
        }
        /// <summary>
        /// Like the flags above, MenuOpen only stores its value and notifies nothing.
        /// </summary>
        private bool _MenuOpen;

        public bool MenuOpen
        {
            get { return _MenuOpen; }
            set { _MenuOpen = value; }
        }

    }
}
