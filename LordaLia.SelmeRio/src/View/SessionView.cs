/*
 * Plain holder for per-session UI values: recent route queries, a stored size, the last chosen
 * result report type index (which starts at 1) and a remembered consignment. It carries no
 * DataContract attributes, unlike the config classes beside it.
 */
using System.Drawing;
using Owl.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View.Map.MapGuide;

namespace LordaLia.SelmeRio.View
{
    /// <summary>
    /// 窗体界面的会话数据类
    /// </summary>
    public class SessionView
    {
        /// <summary>
        /// 最近11个查询条件
        /// </summary>
        public MenuResentlyWithLinks< RouteHeaderConsLight > RecentlyRoutes { get; set; }

        public Size SizefwStnSearchExt { get; set; }
        /// <summary>
        /// 最近一次结果Excel的保存类型 默认为Excel
        /// </summary>
        public int LastDlgResultReportExtIndex { get; set; } = 1;
        /// <summary>
        /// 记忆凭条封面　回退本站
        /// </summary>
        public Consignment PreviouseConsignment{ get; set; }
    }
}
