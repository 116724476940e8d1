namespace MelsaZo.License
{
    /// <summary>
    /// SYSTEM_LICENSE表的许可记录
    /// </summary>
    public class LicenseConfig
    {
        /// <summary>
        /// EF takes ID as the key by convention. MenuContext maps this class to SYSTEM_LICENSE.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 系统编号
        /// </summary>
        public string SystemId { get; set; }
        /// <summary>
        /// 颁发的授权(Authorization的JSON)
        /// </summary>
        public string Authorization { get; set; }
    }
}
