namespace MelsaZo.Models
{
    /// <summary>
    /// 多语言
    /// </summary>
    public class MultiLanguage
    {
        /// <summary>
        /// EF takes ID as the key by convention; the table is SYSTEM_MultiLanguage by the prefix
        /// rule.
        /// </summary>
        public string ID { get; set; }
    }
}
