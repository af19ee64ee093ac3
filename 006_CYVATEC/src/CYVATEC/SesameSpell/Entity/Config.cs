/*
 * Settings bag for the chat widget's messages, script, CSS, introduction switch, invite type and
 * visit limit; SSInfo holds one per agent and one account-wide.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public class Config
    {        
        public string[] Language { get; set; }     

        public string DisconnectMsg { get; set; }

        public string ConnectMsg { get; set; }

        public string LongMsg { get; set; } 

        public string Script { get; set; }

        public int InviteType { get; set; } 

        public string Css { get; set; }

        public string IntroductionMsg { get; set; }

        public bool IntroductionUsed { get; set; }

        public int LimitVisits { get; set; }
    }
}
