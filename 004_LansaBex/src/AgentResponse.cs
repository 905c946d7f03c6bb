namespace LansaBex
{
    class AgentResponse
    {
        public AgentResponse() { method = null; value = null; status = "FAILED"; version = "0.0"; }
        public string method
        {
            get; set;
        }
        public object value
        {
            get; set;
        }
        public string status
        {
            get; set;
        }
        public string version
        {
            get; set;
        }
        public string guid
        {
            get; set;
        }
    }
}
