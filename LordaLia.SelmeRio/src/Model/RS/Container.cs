/*
 * Defines a box-type rolling stock item that must be typed as a container. Its copy,
 * restore-from-light-object and export paths all leave the shared box state to BoxBase.
 */
using System;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model.RS
{
    public class Container : BoxBase
    {
        private Container() { }
        public Container(RollingStockType rsType, OwnershipTypeEnum ownership, int regRwAdminId)
            : base(rsType, ownership, regRwAdminId)
        {
            // BoxType is tested as a flag set, and any type without the Container bit is rejected.
            // The base constructor has already run by this point.
            if ((rsType.BoxType & BoxTypeEnum.Container) == 0)
            {
                throw new ArgumentException(rsType.Name + " is not container.");
            }
        }
        public Container(Container fromContainer) : base(fromContainer) { }

        public Container(ContainerLight light, string root) : base(light, root) { }

        public ContainerLight GetLightObject()
        {
            ContainerLight light = new ContainerLight();
            // Copies the fields shared through BoxBase into the new light object.
            SetBoxBaseLight(light);
            return light;
        }
    }
}
