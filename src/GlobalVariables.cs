/*
 * Main-stone decorations shared across scenes: the stone being decorated in the jewelry maker, and
 * the finished stone of each jewelry type that the make-up, dress-up and contest scenes put on the
 * pieces.
 */
using UnityEngine;

public static class GlobalVariables
{
    public static MainStoneStruct DecoratedMainStoneData = new MainStoneStruct();
    public static MainStoneStruct earringMainStoneData = new MainStoneStruct();
    public static MainStoneStruct braceletMainStoneData = new MainStoneStruct();
    public static MainStoneStruct necklaceMainStoneData = new MainStoneStruct();
    public static MainStoneStruct tiaraMainStoneData = new MainStoneStruct();
}
