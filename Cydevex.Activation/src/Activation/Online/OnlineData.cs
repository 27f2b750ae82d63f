/*
 * User registration details for online activation, with a labelled text form for display.
 */
using System;
using System.Text;

namespace Cydevex.Activation.Online
{
    public class OnlineData
    {
        public string Address { get; set; }
        public string Mail { get; set; }
        public string MailCheck { get; set; }
        public string OrgName { get; set; }
        public string DivisionName { get; set; }
        public string Name { get; set; }
        public string Shop { get; set; }
        public string Tel { get; set; }

        /// <summary>
        /// Lists only the user fields, each followed by an extra blank line. ToString returns this
        /// same text.
        /// </summary>
        public string GetSampleDataString()
        {
            string r = Environment.NewLine;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ご担当者様氏名： " + Name + r);
            sb.AppendLine("会社・団体名： " + OrgName + r);
            sb.AppendLine("部署名： " + DivisionName + r);
            sb.AppendLine("住所： " + Address + r);
            sb.AppendLine("電話番号： " + Tel + r);
            sb.AppendLine("Mail： " + Mail + r);
            sb.AppendLine("購入先： " + Shop + r);
            return sb.ToString();
        }

        public override string ToString()
        {
            return GetSampleDataString();
        }
    }
}
