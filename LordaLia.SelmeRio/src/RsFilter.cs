/*
 * Holds a cargo-class selection and a dispatch-type selection and tests whether a rolling stock
 * type, directly or through a tree node's Tag, matches both. Each property setter raises Changed
 * only when the value really differs, which lets callers detect edits.
 */
using Owl.Windows.Forms.MultiColumnTreeExt;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;

namespace LordaLia.SelmeRio
{
    public class RsFilter
    {
        private CargoClassEnum _allowedCargo;
        public CargoClassEnum AllowedCargo
        {
            get { return _allowedCargo; }
            set
            {
                // Assigning the same value again leaves Changed as it was, and nothing in this
                // class resets Changed to false.
                if(_allowedCargo != value)
                {
                    _allowedCargo = value;
                    Changed = true;
                }
            }
        }

        private Dispatch.DispatchTypeIdEnum _allowedDispatch;
        public Dispatch.DispatchTypeIdEnum AllowedDispatch
        {
            get { return _allowedDispatch; }
            set
            {
                if(_allowedDispatch != value)
                {
                    _allowedDispatch = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// A node whose Tag is not a RollingStockType becomes null and therefore passes.
        /// </summary>
        public bool Filter(TreeNode node)
        {
            return Filter(node.Tag as RollingStockType);
        }

        public bool Filter(RollingStockType bType)
        {
            if(IsEmpty() || bType == null)
                return true;
            // HasFlag needs every selected bit in the type's flags, and a zero selection skips
            // that test.
            return (_allowedCargo == 0 || bType.AllowedCargo.HasFlag(_allowedCargo))
                && (_allowedDispatch == 0 || bType.AllowedDispatch.HasFlag(_allowedDispatch));
        }

        public bool Changed { get; set; }

        /// <summary>
        /// Clear writes the fields directly, so Changed is not raised.
        /// </summary>
        public void Clear()
        {
            _allowedCargo = CargoClassEnum.Empty;
            _allowedDispatch = 0;
        }

        public bool IsEmpty()
        {
            return _allowedCargo == 0 && _allowedDispatch == 0;
        }
    }
}
