/*
 * Holds a coefficient choice for a consignment: either the default or a list of code pairs.
 * Instances can be ordered with CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class ConsCoeffLight : IComparable<ConsCoeffLight>
    {
        private bool _isByDefault = true;
        private List<KeyValuePair<string, int>> _codes = new List<KeyValuePair<string, int>>();

        [DataMember]
        public bool IsByDefault 
        { 
            get { return _isByDefault; }
            set { _isByDefault = value; }
        }

        [DataMember]
        public List<KeyValuePair<string, int>> Codes
        {
            get { return _codes; }
            set { _codes = value; }
        }

        public override string ToString()
        {
            // A non-default choice prints its code count, e.g. "3"; the default prints an empty
            // string.
            if (!_isByDefault)
                return _codes.Count.ToString();
            return string.Empty;
        }

        /// <summary>
        /// A null argument sorts first. Two defaults are equal, and a default sorts before any
        /// non-default one. Two non-default choices are ordered by code count, so 3 codes against 5
        /// gives -2. The Intersect check uses the comparer exposed by ConsCoeff.
        /// </summary>
        public int CompareTo(ConsCoeffLight y)
        {
            if (y == null)
                return 1;

            if (_isByDefault == y.IsByDefault && _isByDefault)
                return 0;
            else
            {
                if (_isByDefault != y.IsByDefault)
                {
                    if (!_isByDefault)
                        return 1;
                    else
                        return -1;
                }
                //_isByDefault = false
                if (_codes.Count == y.Codes.Count)
                {
                    if (_codes.Intersect(y.Codes, ConsCoeff.CoeffCodeComparer).Count() == _codes.Count)
                        return 0;
                }

                return _codes.Count - y.Codes.Count;
            }
        }
    }
}
