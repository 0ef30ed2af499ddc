/*
 * Plain data holder with settable auto-properties for a date range, a short type name, an integer
 * length with a float length factor, a weight and an open-wagon flag; it has no logic, defaults or
 * validation.
 */
using System;
using System.Data.Common;
// ReSharper disable CheckNamespace

namespace LordaLia.SelmeRio.DataModel
{
    public class RollingStockNumLight
    {
        public System.DateTime DateFrom
        {
            get;
            set;
        }
        public System.DateTime DateTo
        {
            get;
            set;
        }
        public string TypeNameShort
        {
            get;
            set;
        }
        public int Length
        {
            get;
            set;
        }
        public float LengthFactor
        {
            get;
            set;
        }
        public float Weight
        {
            get;
            set;
        }
        public bool WagonOpened
        {
            get;
            set;
        }
    }
}
