namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 文件数据上传到缓存文件夹中
    /// </summary>
    public class FileModel
    {
        /// <summary>
        /// Carries one chunk of a file upload into the cache folder, with the progress made so far.
        /// </summary>
        public FileModel() { }

        public string Id { get; set; }


        /// <summary>
        /// Bytes of the current chunk only; uploadlen records how far the whole file has got.
        /// </summary>
        public byte[] data { get; set; }
        /// <summary>
        /// 上传到哪个字节
        /// </summary>
        public int uploadlen { get; set; }
        /// <summary>
        /// 上传的文件名
        /// </summary>
        public string fileName { get; set; }
        /// <summary>
        /// 文件长度
        /// </summary>
        public int fileLength { get; set; }
        /// <summary>
        /// 上传是否已经完成
        /// </summary>
        public bool isCompleted { get; set; }
    }
}
