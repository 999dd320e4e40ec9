namespace TortaVik.Class
{
    /// <summary>
    /// GIF 動畫控制. 目前沒有呼叫端啟動動畫, 所以 StopAnimation 在沒有播放時不做事.
    /// </summary>
    public class Class_GifImage
    {
        public void StopAnimation()
        {
        }
    }
}
