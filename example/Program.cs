// Starts the match scene of a level (default 0) as Unity would, runs a few frames and prints the players.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument picks the level; int.Parse throws on text that is not a whole number.
        MatchScene.load(args.Length > 0 ? int.Parse(args[0]) : 0);
        for (int i = 0; i < 10; i++)
            MatchScene.frame();

        foreach (string name in MatchScene.playerNames)
        {
            // Each player is a root object made by MatchScene.player, so Find by a bare name
            // reaches it.
            Player player = GameObject.Find(name).GetComponent<Player>();
            bool male = player.getGender() == Player.MALE;
            SkinnedMeshRenderer skin = male ? player.manSkinObj : player.womanSkinObj;
            SkinnedMeshRenderer cloth = male ? player.manClothObj : player.womanClothObj;
            // Searches the model named by getModelName under the player, then Head_M inside it;
            // GetChild(0) throws if Head_M has no child.
            GameObject head = MatchBehavior.findChild(player.findChild(player.getModelName()), "Head_M");
            // Reports the man model when its object is active, otherwise the woman model.
            string activeModel = player.findChild(Player.MODEL_NAME_M).active ? Player.MODEL_NAME_M : Player.MODEL_NAME_F;
            Console.WriteLine(name + ": " + (male ? "man" : "woman") + ", model " + activeModel
                + ", skin " + skin.material.mainTexture.name + ", hair " + head.transform.GetChild(0).name
                + ", cloth " + cloth.material.mainTexture.name + ", half " + player.getWhichPartGround()
                + ", role " + player.getPlayerRole() + ", state " + player.getPlayerState());
        }
    }
}
