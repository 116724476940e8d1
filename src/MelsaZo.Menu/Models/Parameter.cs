namespace MelsaZo.Models
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// EF takes ID as the key by convention; MenuContext maps this class to SYSTEM_PARAMETER.
        /// </summary>
        public string ID { get; set; }
    }
}
