namespace onlineClass
{
    //登录配置中一个用户的记录
    public class RSUserXmlClass
    {
        public string name = "";
        public string pwd = "";
        public int bsave;
        public int bauto;
        public int userid;
        public string dbtimestamp = "0";
    }
}
