namespace onlineClass.SelectUserWin.ViewModel
{
    /// <summary>
    /// 选择项信息（用户或组织节点）
    /// </summary>
    public class RSSelectUsersItemInfo
    {
        public string ItemID { get; set; }
        public string ItemName { get; set; }
        public string UserHead { get; set; }
        public string NodeType { get; set; }
        public string OrgName { get; set; }
        public string UserType { get; set; }
        public string SchoolId { get; set; }
    }
}
