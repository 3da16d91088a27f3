/*
 * Formats doubles as fixed-point text with a chosen decimal separator and precision, and tests
 * whether a string parses as an unsigned decimal number.
 */
using System;
using System.Globalization;
using ZwSoft.ZwCAD.Geometry;
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace QUATEZO
{
    public class UIS_String
    {
        //Przykład:
        //  UIS_String.Rtos(val, ",", 2);
        public static string Rtos(double val, String decSeparator, int precision)
        {
            var numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NumberDecimalSeparator = decSeparator;
            numberFormatInfo.NumberDecimalDigits = precision;
            numberFormatInfo.NumberGroupSeparator = "";
            // With "F" the precision sets the number of decimals: Rtos(3.14159, ",", 2) gives
            // "3,14".
            return val.ToString("F", numberFormatInfo);

        }




    }


    public static class stringExtender
    {
        public static bool IsNumeric(this string val, IFormatProvider format)
        {


            double doubleValue;


            // Only a decimal point is allowed, so a sign, spaces or group separators make it
            // return false: "-1" and " 5" both fail.
            return (double.TryParse(val, System.Globalization.NumberStyles.AllowDecimalPoint, format, out doubleValue));

        }
    }

  
}
