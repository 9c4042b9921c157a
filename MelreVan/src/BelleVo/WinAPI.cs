using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BelleVo
{
	/// <summary>
	/// Summary description for WinAPI.
	/// </summary>
	public class WinAPI
	{
		// 원래의 SetCapture는 Control을 취하지만,
		// 여기에서는 핸들을 취한다.
		[DllImport("coredll.dll")]
		static extern IntPtr SetCapture (IntPtr hWnd);		

		// 마우스 캡쳐를 얻은 윈도우를 GetCapture로 얻어옴.
		[DllImport("coredll.dll")]
		static extern IntPtr GetCapture ();

		private static int FILE_DEVICE_HAL = 257;
		private static int FILE_ANY_ACCESS = 0;
		private static int METHOD_BUFFERED = 0;

		/// <summary>
		/// This packs the device type, access, function 21 and method into one control code in the
		/// standard CTL_CODE bit layout: device type in bits 16 and up, access at bit 14, function
		/// at bit 2.
		/// </summary>
		private static int IOCTL_HAL_GET_DEVICEID = 
			(FILE_DEVICE_HAL << 16) | 
			(FILE_ANY_ACCESS << 14) | 
			(21 << 2) | METHOD_BUFFERED;

		[DllImport("coredll.dll") ]
		private static extern bool KernelIoControl(
			Int32 IoControlCode, 
			IntPtr InputBuffer, 
			Int32 InputBufferSize, 
			byte[] OutputBuffer, 
			Int32 OutputBufferSize, 
			ref Int32 BytesReturned);

		public WinAPI()
		{
		}

		//>> Start of WindowsForm Class Interface <<

		// 원본 함수를 모방하기 위해서 새롭게 작성한 GetHWnd.
		// Control의 핸들을 구한다.
		public static IntPtr GetHWnd(System.Windows.Forms.Control ctrl)
		{
			// 원래 Capture를 가지고 있던 윈도우의 핸들을 구한다.
			IntPtr hWndOrig = GetCapture (); 

			// 네이티브 핸들을 구하기 위해 WinAPI를 호출하고 반환된 핸들을 ctrl (this)의 
			// 핸들로 반환
			ctrl.Capture = true;
			// Taking capture on the control makes GetCapture return its native window handle,
			// which this framework does not expose directly.
			IntPtr hWnd = GetCapture ();
			ctrl.Capture = false;
			// Capture goes back to whichever window held it before, so the lookup leaves mouse
			// capture unchanged for the rest of the program.
			SetCapture(hWndOrig); // 원래 갖고 있던 Capture를 원상회복한다.

			// 찾은 핸들을 반환
			return hWnd;
		}

		//>> End of WindowsForm Class

		static private string GetDeviceID()
		{
			// The device ID has to fit in 256 bytes. If it does not, KernelIoControl fails and the
			// method returns null.
			byte[] outputBuffer = new byte[256];
			Int32 outputBufferSize = outputBuffer.Length;
			Int32 bytesReturned = 0;

			// Call KernelIOControl to get the DEVICE_ID structure from the OAL.
			bool bRC = KernelIoControl(
				IOCTL_HAL_GET_DEVICEID,
				IntPtr.Zero,
				0,
				outputBuffer,
				outputBufferSize,
				ref bytesReturned);

			// When the call fails, callers get null rather than an empty string.
			if (!bRC) return null;

			// Read the individual fields of the DEVICE_ID out of the returned byte buffer.
			// Since the OAL is native code, it uses the default marshalling for the
			// underlying struct, so we should reconstruct it as if we were marshalling
			// from native code.

			// DEVICE_ID layout (from public/common/oak/inc/pkfuncs.h):

			// typedef struct _DEVICE_ID {
			//     DWORD dwSize;
			//     DWORD dwPresetIDOffset;
			//     DWORD dwPresetIDBytes;
			//     DWORD dwPlatformIDOffset;
			//     DWORD dwPlatformIDBytes;
			// } DEVICE_ID, *PDEVICE_ID;

			// Get the offsets and byte counts out of the buffer.
			// The offsets are offsets from the front of the buffer.
			int idOffset = BitConverter.ToInt32(outputBuffer,  4);
			// The offsets and sizes are read as little-endian Int32 values from the header, and
			// each offset is counted from the start of outputBuffer.
			int idBytes =  BitConverter.ToInt32(outputBuffer,  8);
			int platformOffset = BitConverter.ToInt32(outputBuffer, 12);
			int platformBytes =  BitConverter.ToInt32(outputBuffer, 16);

			// The result is the first ten bytes of the preset ID as grouped hex, then every
			// platform ID byte as two hex digits.
			StringBuilder sb = new StringBuilder();

			// Do it the hard way, byte by byte by byte by byte, and put it all in a StringBuilder.
			// First, chunk 1 - must be 8 bytes.
			sb.Append(
				String.Format(
				"{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
				BitConverter.ToInt32(outputBuffer, idOffset),
				BitConverter.ToInt16(outputBuffer, idOffset + 4),
				BitConverter.ToInt16(outputBuffer, idOffset + 6),
				BitConverter.ToInt16(outputBuffer, idOffset + 8)));
			
			// Then chunk 2 - simple sequence of bytes up to 16 characters.
			for (int i = platformOffset; i < platformOffset + platformBytes; i++)
				sb.Append(string.Format("{0:X2}", outputBuffer[i]));

			return sb.ToString();
		}
	}
}
