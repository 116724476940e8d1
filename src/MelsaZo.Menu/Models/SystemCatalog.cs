namespace MelsaZo.Models
{
    /// <summary>
    /// 系统分类
    /// </summary>
    public class SystemCatalog
    {
        /// <summary>
        /// EF takes ID as the key by convention; MenuContext maps this class to SYSTEM_CATALOG.
        /// </summary>
        public string ID { get; set; }
    }
}
