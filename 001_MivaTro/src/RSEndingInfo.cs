/*
 * Plain holder for the end-of-live summary; apart from the class count, every figure is kept as
 * text.
 */
using System.Windows;
namespace MivaTro
{
    public class RSEndingInfo
    {
        public int iLiveClassCount; //直播节数
        public string strRanking; //排名
        public string strLikesCount; //点赞数
        public string strGiftCount; //礼物数
        public string strPopularity; //人气
    }
}
