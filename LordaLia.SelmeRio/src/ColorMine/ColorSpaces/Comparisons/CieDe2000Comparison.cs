/*
 * Computes the CIEDE2000 difference between two colours. Each colour goes through ToRgb, then
 * ToLab, which removes the sRGB gamma with Linear, scales XYZ to the D65 white and applies LabF.
 * Compare then rescales a* by g, takes hue angles in degrees with Hue, and combines weighted
 * lightness, chroma and hue differences with the rotation term rt. Identical colours give 0.
 */
using System;

namespace ColorMine.ColorSpaces.Comparisons
{
	/// <summary>
	/// CIEDE2000 colour difference of two colours, taken in CIE L*a*b* (D65 white).
	/// </summary>
	public class CieDe2000Comparison : IColorSpaceComparison
	{
		public double Compare(IColorSpace a, IColorSpace b)
		{
			var (l1, a1, b1) = ToLab(a.ToRgb());
			var (l2, a2, b2) = ToLab(b.ToRgb());

			double pow25 = Math.Pow(25, 7);
			double cBar = (Math.Sqrt(a1 * a1 + b1 * b1) + Math.Sqrt(a2 * a2 + b2 * b2)) / 2;
			// g is 0.5 when cBar is 0 and falls toward 0 as chroma grows, so a* is stretched most
			// for greyish colours.
			double g = 0.5 * (1 - Math.Sqrt(Math.Pow(cBar, 7) / (Math.Pow(cBar, 7) + pow25)));
			double a1p = (1 + g) * a1, a2p = (1 + g) * a2;
			double c1p = Math.Sqrt(a1p * a1p + b1 * b1), c2p = Math.Sqrt(a2p * a2p + b2 * b2);
			double h1p = Hue(b1, a1p), h2p = Hue(b2, a2p);

			double dLp = l2 - l1;
			double dCp = c2p - c1p;
			double dhp = 0;
			// If either chroma is zero, its hue is meaningless, so dhp stays 0. Wrap example: 350
			// to 10 gives -340, corrected to 20.
			if (c1p * c2p != 0)
			{
				dhp = h2p - h1p;
				if (dhp > 180) dhp -= 360;
				else if (dhp < -180) dhp += 360;
			}
			double dHp = 2 * Math.Sqrt(c1p * c2p) * Math.Sin(Rad(dhp / 2));

			double lBarP = (l1 + l2) / 2;
			double cBarP = (c1p + c2p) / 2;
			double hBarP = h1p + h2p;
			// If a chroma is zero, hBarP stays the plain sum. Example: 350 and 10 differ by 340
			// and sum to 360, so (360 - 360) / 2 = 0.
			if (c1p * c2p != 0)
			{
				if (Math.Abs(h1p - h2p) <= 180) hBarP /= 2;
				else if (h1p + h2p < 360) hBarP = (hBarP + 360) / 2;
				else hBarP = (hBarP - 360) / 2;
			}

			double t = 1 - 0.17 * Math.Cos(Rad(hBarP - 30)) + 0.24 * Math.Cos(Rad(2 * hBarP))
				+ 0.32 * Math.Cos(Rad(3 * hBarP + 6)) - 0.20 * Math.Cos(Rad(4 * hBarP - 63));
			double dTheta = 30 * Math.Exp(-Math.Pow((hBarP - 275) / 25, 2));
			double rc = 2 * Math.Sqrt(Math.Pow(cBarP, 7) / (Math.Pow(cBarP, 7) + pow25));
			double sl = 1 + 0.015 * Math.Pow(lBarP - 50, 2) / Math.Sqrt(20 + Math.Pow(lBarP - 50, 2));
			double sc = 1 + 0.045 * cBarP;
			double sh = 1 + 0.015 * cBarP * t;
			double rt = -Math.Sin(Rad(2 * dTheta)) * rc;

			double l = dLp / sl, c = dCp / sc, h = dHp / sh;
			return Math.Sqrt(l * l + c * c + h * h + rt * c * h);
		}

		private static (double L, double A, double B) ToLab(Rgb rgb)
		{
			double r = Linear(rgb.R), g = Linear(rgb.G), b = Linear(rgb.B);
			double x = (r * 0.4124 + g * 0.3576 + b * 0.1805) / 0.95047;
			double y = r * 0.2126 + g * 0.7152 + b * 0.0722;
			double z = (r * 0.0193 + g * 0.1192 + b * 0.9505) / 1.08883;
			double fx = LabF(x), fy = LabF(y), fz = LabF(z);
			return (116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz));
		}

		private static double Linear(double channel)
		{
			double c = channel / 255;
			return c > 0.04045 ? Math.Pow((c + 0.055) / 1.055, 2.4) : c / 12.92;
		}

		private static double LabF(double t)
		{
			return t > 216.0 / 24389 ? Math.Pow(t, 1.0 / 3) : (24389.0 / 27 * t + 16) / 116;
		}

		private static double Hue(double b, double a)
		{
			if (a == 0 && b == 0) return 0;
			double h = Math.Atan2(b, a) * 180 / Math.PI;
			// Atan2 yields -180..180; negatives are shifted so hues lie in [0, 360).
			return h < 0 ? h + 360 : h;
		}

		private static double Rad(double degrees)
		{
			return degrees * Math.PI / 180;
		}
	}
}
