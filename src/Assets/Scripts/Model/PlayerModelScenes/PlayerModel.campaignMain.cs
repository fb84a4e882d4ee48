public partial class PlayerModel
{
    public CampaignMain campaignMain;
}
