using System;

namespace PeldaTro
{
    /// <summary>
    /// Thuoc tinh xac dinh kieu cua placement
    /// </summary>
    public class AdTypeAttribute : Attribute
    {

        internal AdTypeAttribute(AdType adType)
        {
            this.adType = adType;
        }

        public AdType adType { get; private set; }


    }

    /// <summary>
    /// Thuoc tinh xac dinh vi tri hien thi cua placement
    /// </summary>
    public class AdPosAttribute : Attribute
    {
        internal AdPosAttribute(AdPos adPos)
        {
            this.adPos = adPos;
        }

        public AdPos adPos { get; private set; }


    }
}
