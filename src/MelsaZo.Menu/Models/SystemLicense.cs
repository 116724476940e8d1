namespace MelsaZo.Models
{
    /// <summary>
    /// 已安装的许可
    /// </summary>
    public class SystemLicense
    {
        /// <summary>
        /// 系统编号
        /// </summary>
        public string SystemId { get; set; }
        /// <summary>
        /// Read from LicenseConfig's JSON; when null, GetStopDate gives MinValue.
        /// </summary>
        public Authorization Authorization { get; set; }
    }
}
