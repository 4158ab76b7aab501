using AForge.Video.DirectShow;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace MivaTro
{
    public class CRSCVCameraController
    {
        public RSCVCameraModel m_InCamera;
        public RSCVCameraModel m_OutCamera;
        public double dInCameraOffsetWH = 1;
        public double dOutCameraOffsetWH = 1;
        private  List<Size>   listSize=new List<Size>();
        private List<string>  listMoniker=new List<string>();
        private List<int>    listVideoResolutionIndex = new List<int>();
        private int m_iInCamera = -1;
        private int m_iOutCamera = -1;
        
        public int GetCameraCount()
        {
            var videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            listSize.Clear();
            int iCount = videoDevices.Count; //可用摄像头数量 
            for (int i = 0; i < videoDevices.Count; i++)
            {
                var device = videoDevices[i];
                Win32Api.OutputDebugString(device.MonikerString);

                VideoCaptureDevice captureDevice = new VideoCaptureDevice(device.MonikerString);
                listMoniker.Add(device.MonikerString);
                int diff = 9999;
                int selectIndex = 0;
                if (captureDevice.VideoCapabilities.Length > 0)
                {
                    for (int j = 0; j < captureDevice.VideoCapabilities.Length; j++)
                    {
                        int d = Math.Abs(captureDevice.VideoCapabilities[j].FrameSize.Height - 1080);
                        if (d < diff)
                        {
                            diff = d;
                            selectIndex = j;
                        }
                        
                    }
                    
                    Size size = new Size();
                    size.Width = captureDevice.VideoCapabilities[selectIndex].FrameSize.Width;
                    size.Height = captureDevice.VideoCapabilities[selectIndex].FrameSize.Height;
                    listSize.Add(size);
                    listVideoResolutionIndex.Add(selectIndex);
                }
                else
                {
                    Size size = new Size();
                    size.Width = 0;
                    size.Height = 0;
                    listSize.Add(size);
                    listVideoResolutionIndex.Add(-1);
                    iCount--;
                }
            }
            Win32Api.OutputDebugString(String.Format("可用摄像头数量：{0}", iCount));
            return iCount;
        }
        public bool CreateCVInCamera(int index, System.Windows.Controls.Image cImg, bool bAppearance)
        {
            if (m_InCamera != null)
            {
                return true;
            }
            for (int i=0;i<listSize.Count;i++)
            {
                if (listSize[i].Width>0)
                {
                    m_iInCamera = i;
                    break;
                }
            }
            if (m_iInCamera >-1)
            {
                m_InCamera = new RSCVCameraModel();
                Win32Api.OutputDebugString(String.Format("摄像头{0}:w={1},h={2}", listMoniker[m_iInCamera],listSize[m_iInCamera].Width, listSize[m_iInCamera].Height));
                string monikerString = listMoniker[m_iInCamera];
                Size size = listSize[m_iInCamera];
                m_InCamera.InitCamera(monikerString, ref dInCameraOffsetWH, size, listVideoResolutionIndex[m_iInCamera], cImg, bAppearance);
            }
            else
            {
                return false;
            }
            return true;
        }
        public bool CreateCVOutCamera(int index, System.Windows.Controls.Image cImg,bool bAppearance=false)
        {
            if (m_OutCamera != null)
            {
                return true;
            }
            if(m_iInCamera>-1)
            {
                for (int i = m_iInCamera+1; i < listSize.Count; i++)
                {
                    if (listSize[i].Width > 0)
                    {
                        m_iOutCamera = i;
                        break;
                    }
                }
                if (m_iOutCamera > -1&& m_iOutCamera>m_iInCamera)
                {
                    Win32Api.OutputDebugString(String.Format("摄像头{0}:w={1},h={2}", listMoniker[m_iOutCamera], listSize[m_iOutCamera].Width, listSize[m_iOutCamera].Height));
                    m_OutCamera = new RSCVCameraModel();
                    m_OutCamera.InitCamera(listMoniker[m_iOutCamera], ref dOutCameraOffsetWH, listSize[m_iOutCamera], listVideoResolutionIndex[m_iOutCamera], cImg, false);
                }
                else
                {
                    return false;
                }
                return true;
            }
            
            return false;
        }

        public void CloseCamera()
        {
            if (m_InCamera!=null&& m_InCamera.bRunCapture)
            {
                m_InCamera.CloseCamera();
            }
            if (m_OutCamera != null && m_OutCamera.bRunCapture)
            {
                m_OutCamera.CloseCamera();
            }
        }

        public void SetWidthHeight(int id, double w, double h)
        {
            if(id==0)
            {
                m_InCamera.ShowSizeChange(w, h);
            }
            else
            {
                m_OutCamera.ShowSizeChange(w, h);
            }
        }
        public void OnOffAppearance(bool on)
        {
            if(m_InCamera!=null)
            {
                m_InCamera.ShowAppearanceChange(on);
            }
        }
    }
}
