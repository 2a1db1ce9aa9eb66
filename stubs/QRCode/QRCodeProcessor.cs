// Stand-in for the Antares QR code library (Antares.QRCode.QRCodeProcessor, ErrorCorrectionLevel): encodes with ZXing.Net into a black-on-white Texture2D.
using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Antares.QRCode {
	public enum ErrorCorrectionLevel { H }

	public static class QRCodeProcessor {
		public static Texture2D Encode(string content, int width, int height, ErrorCorrectionLevel level, string name) {
			var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.ERROR_CORRECTION, level.ToString() }, { EncodeHintType.CHARACTER_SET, "UTF-8" } };
			BitMatrix m = new QRCodeWriter().encode(content, BarcodeFormat.QR_CODE, width, height, hints);
			width = m.Width; height = m.Height;
			Color32[] px = new Color32[width * height];
			Color32 black = new Color32(0, 0, 0, 255), white = new Color32(255, 255, 255, 255);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					px[y * width + x] = m[x, height - 1 - y] ? black : white; // texture rows run bottom-up
			Texture2D tex = new Texture2D(width, height);
			tex.name = name;
			tex.SetPixels32(px);
			tex.Apply();
			return tex;
		}
	}
}
