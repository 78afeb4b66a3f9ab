/*
 * Turns a numeric binding value into a brush whose color blends from blue toward red; conversion
 * runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace EyeSaviorDesktop.Converter
{
    public class PercentToColorConverter : IValueConverter
    {
        public static Color RgbLinearInterpolate(Color start, Color end, double r)
        {
            double r1 = 1 - r;
            double alpha = r1*start.A + r*end.A;
            double red = r1*start.R + r*end.R;
            double green = r1*start.G + r*end.G;
            double blue = r1*start.B + r*end.B;
            // Casting to byte truncates, so r = 0.5 between blue and red gives (127, 0, 127) with
            // alpha 255.
            return Color.FromArgb((byte) alpha, (byte) red, (byte) green, (byte) blue);
        }

        private Color mEnd = Color.FromRgb(255, 0, 0);
        private Color mStart = Color.FromRgb(0, 0, 255);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; 0 yields blue and 1 yields red.
            return new SolidColorBrush(RgbLinearInterpolate(mStart, mEnd, (double) value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
