using BrileRa.Enums;

namespace BrileRa.Models
{
    /// <summary>
    /// Base for crop data that pairs the crop type with the page separation type.
    /// </summary>
    public class CroppingBaseModel
    {
        #region 裁切类型和分页类型
        /// <summary>
        /// 裁切类型
        /// </summary>
        /// <value>The cropping.</value>
        public CroppingType Cropping { get; set; }
        /// <summary>
        /// 分页类型
        /// </summary>
        /// <value>The separate.</value>
        public SeparateType Separate { get; set; }
        #endregion
    }
}
