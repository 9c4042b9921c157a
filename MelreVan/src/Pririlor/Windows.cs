/*
 * Declares Windows CE GDI entry points from coredll.dll, with the constants, structs and enums
 * they take, so managed code can draw on a device context. A typical path gets a DC from GetDC or
 * CreateCompatibleDC, selects pens and brushes made by CreatePen or CreateSolidBrush, then draws
 * and copies with BitBlt. Afterwards it restores, deletes and releases what it took.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Pririlor
{
	/// <summary>
	/// Summary description for Windows.
	/// </summary>
	public class Windows
	{
		#region codes for Device Context manipulation

		/// <summary>
		/// OPAQUE and TRANSPARENT go to SetBkMode and NULL_BRUSH to GetStockObject. DIB_RGB_COLORS
		/// tells CreateDIBSection that the color table holds RGBQUAD values.
		/// </summary>
		public const int OPAQUE = 2;
		public const int TRANSPARENT = 1;
		public const int NULL_BRUSH = 5;
		public const int DIB_RGB_COLORS = 0;

		public const int ANSI_CHARSET = 0;            
		public const int DEFAULT_CHARSET = 1;           
		public const int GB2312_CHARSET = 134;
		public const int CHINESEBIG5_CHARSET = 136;
		public const int GREEK_CHARSET   = 161;
		public const int TURKISH_CHARSET = 162;
		public const int HEBREW_CHARSET  = 177;
		public const int ARABIC_CHARSET  = 178;
		public const int BALTIC_CHARSET	 =   186;
		public const int RUSSIAN_CHARSET	 =   204;
		public const int EE_CHARSET      = 238;
		public const int OEM_CHARSET     = 255;

		/// <summary>
		/// Copies source pixels unchanged; BitBlt takes dwROP as uint, so callers cast this int.
		/// </summary>
		public const int SRCCOPY = 0x00CC0020;

		#endregion

		[DllImport ("coredll.dll")]
		public static extern bool Polyline(IntPtr hdc, POINT[] lppt, int cPoints);
		[DllImport ("coredll.dll")]
		public static extern int MoveToEx(IntPtr hdc, int X, int Y, IntPtr  oldp);
		[DllImport ("coredll.dll")]
		public static extern int LineTo(IntPtr hdc, int nXEnd, int nYEnd);
		[DllImport ("coredll.dll")]
		public static extern int Rectangle(IntPtr hdc, int x1, int y1, int x2, int y2);
		[DllImport ("coredll.dll")]
		public static extern int FillRect(IntPtr hdc, out RECT lprc, IntPtr hBrush);
		[DllImport ("coredll.dll")]
		public static extern int SetBkMode(IntPtr hdc, int iBkMode);

		[DllImport ("coredll.dll")]
		public static extern int ExtTextOut(IntPtr hdc, int X, int Y, int fuOptions, int lprc, string lpString, int cbCount, int lpDx);
		[DllImport ("coredll.dll")]
		public static extern int SetTextColor(IntPtr hdc, int crColor);
		[DllImport ("coredll.dll")]
		public static extern int DeleteObject(IntPtr hObject);
		
		/// <summary>
		/// SelectObject returns the previously selected object, which should be selected back
		/// before the new pen or brush goes to DeleteObject.
		/// </summary>
		[DllImport ("coredll.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
		[DllImport ("coredll.dll")]
		public static extern IntPtr GetStockObject(int fnObject);
		/// <summary>
		/// Each DC from GetDC is returned through ReleaseDC with the same window handle.
		/// </summary>
		[DllImport ("coredll.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport ("coredll.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport ("coredll.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		[DllImport ("coredll.dll", SetLastError=true)]
		public static extern IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFO pbmi, int iUsage, out IntPtr ppvBits, IntPtr hSection, uint dwOffset);

		[DllImport ("CoreDll.dll")]
		public static extern int GetLastError();

		[DllImport ("coredll.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport ("coredll.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest,
			int nWidth, int nHeight, IntPtr hdcSrc,
			int nXSrc, int nYSrc, uint dwROP);

		// API: <<CreatePen>>
		[DllImport ("coredll.dll")]
		public static extern IntPtr CreatePen(PenStyles fnPenStyle, int nWidth, int crColor);

		// API: <<CreateSolidBrush>>
		[DllImport ("coredll.dll")]
		public static extern IntPtr CreateSolidBrush(int crColor);

		[DllImport ("coredll.dll")]
		public static extern int SetROP2(IntPtr hdc, int enDrawMode);

		public Windows()
		{
		}

		/// <summary>
		/// Struct fields keep declaration order in memory, so Polyline reads cPoints entries of x
		/// then y.
		/// </summary>
		public struct POINT 
		{ 
			public int x, y; 
		} 
		public struct RECT
		{
			public int x1, y1, x2, y2;
		}
		/// <summary>
		/// Blue, green, red, reserved follows the in-memory order of a DIB color entry.
		/// </summary>
		public struct RGBQUAD
		{
			public byte rgbBlue, rgbGreen, rgbRed, rgbReserved;
		}
		public struct BITMAPINFOHEADER
		{
			/// <summary>
			/// Set to 40, the size of this struct: nine 4-byte fields plus two 2-byte fields.
			/// </summary>
			public uint biSize;
			public int biWidth;
			public int biHeight;
			public short biPlanes;
			public short biBitCount;
			public uint biCompression;
			public uint biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public uint biClrUsed;
			public uint biClrImportant;
		}
		public struct BITMAPINFO
		{
			/// <summary>
			/// Only one RGBQUAD follows the header, so there is room for a single color-table
			/// entry.
			/// </summary>
			public BITMAPINFOHEADER info_header;
			public RGBQUAD rgb_quad;
		}

		/// <summary>
		/// Groups are combined with OR: style in bits 0 to 3, end cap in 8 to 11, join in 12 to 15
		/// and type in 16 to 19, each read back through its mask. For example, PS_DASH |
		/// PS_ENDCAP_FLAT | PS_GEOMETRIC gives 0x00010201.
		/// </summary>
		public enum PenStyles
		{ 
			PS_SOLID         = 0,
			PS_DASH          = 1,       /* -------  */
			PS_DOT           = 2,       /* .......  */
			PS_DASHDOT       = 3,       /* _._._._  */
			PS_DASHDOTDOT    = 4,       /* _.._.._  */
			PS_NULL          = 5,
			PS_INSIDEFRAME   = 6,
			PS_USERSTYLE     = 7,
			PS_ALTERNATE     = 8,
			PS_STYLE_MASK	 = 0x0000000F,

			/// <summary>
			/// A zero value is its group's default, so leaving that group out of the OR selects it.
			/// </summary>
			PS_ENDCAP_ROUND  = 0x00000000,
			PS_ENDCAP_SQUARE = 0x00000100,
			PS_ENDCAP_FLAT   = 0x00000200,
			PS_ENDCAP_MASK	 = 0x00000F00,

			PS_JOIN_ROUND    = 0x00000000,
			PS_JOIN_BEVEL    = 0x00001000,
			PS_JOIN_MITER    = 0x00002000,
			PS_JOIN_MASK	 = 0x0000F000,

			PS_COSMETIC      = 0x00000000,
			PS_GEOMETRIC     = 0x00010000,
			PS_TYPE_MASK	 = 0x000F0000
		}

		/// <summary>
		/// Values count up from R2_BLACK = 1, so R2_XORPEN is 7 and R2_WHITE is 16, equal to
		/// R2_LAST. SetROP2 takes them cast to int.
		/// </summary>
		public enum drawingMode
		{
			R2_BLACK	= 1,   /*  0       */
			R2_NOTMERGEPEN,    /* DPon     */
			R2_MASKNOTPEN,     /* DPna     */
			R2_NOTCOPYPEN,     /* PN       */
			R2_MASKPENNOT,     /* PDna     */
			R2_NOT,            /* Dn       */
			R2_XORPEN,         /* DPx      */
			R2_NOTMASKPEN,     /* DPan     */
			R2_MASKPEN,        /* DPa      */
			R2_NOTXORPEN,      /* DPxn     */
			R2_NOP,            /* D        */
			R2_MERGENOTPEN,    /* DPno     */
			R2_COPYPEN,        /* P        */
			R2_MERGEPENNOT,    /* PDno     */
			R2_MERGEPEN,       /* DPo      */
			R2_WHITE,          /*  1       */
			R2_LAST			   = 16
		}
	}
}
