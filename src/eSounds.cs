/// <summary>
/// Each member's name is the name of its AudioSource object under SoundObj. csMeteor plays the
/// second meteor collision sound as the one after the first, so the two must stay together.
/// </summary>
public enum eSounds
{
    Lobby_Bgm = 0,
    Lobby_Button,
    Lobby_BuyShip,
    Lobby_Launch,

    Game_Bgm,
    Game_Button,
    Game_Click,
    Game_ShipFlyIn,
    Game_Shipfall,
    Game_Item,
    Game_Energy,
    Game_PhotonLaser,
    Game_BulletExplode_1,
    Game_BulletExplode_2,
    Game_Meteor_Collision_Items,
    Game_Meteor_Collision_1 = 15,
    Game_Meteor_Collision_2 = 16,
    Game_Explosion_Small,
    Game_Explosion_Big,

    Result_Button,

    Max,
}
