/*
 * Reads the terrain's splat map at a world position. GetTextureMix returns each layer's weight
 * there, and GetMainTexture returns the heaviest layer's diffuse texture.
 */
using UnityEngine;

public class TerrainSurface
{
    //returns every texture values for each specific world/scene position
    public static float[] GetTextureMix(Terrain terrain,Vector3 worldPos)
    {
        TerrainData terrData = terrain.terrainData;
        Vector3 terrPos = terrain.transform.position;
        
       // The offset divided by terrain size, times alphamap size, truncated: with origin 0, size
       // 500 and width 512, x 250 gives cell 256.
       int mapX = (int)(((worldPos.x - terrPos.x) / terrData.size.x) * terrData.alphamapWidth);
       int mapZ = (int)(((worldPos.z - terrPos.z) / terrData.size.z) * terrData.alphamapHeight);

        // A 1×1 read is shaped [1, 1, layers], so the third dimension holds the weights.
        float[,,] splatMapData = terrData.GetAlphamaps(mapX, mapZ, 1, 1);
        float[] cellMix = new float[splatMapData.GetUpperBound(2) + 1];
        
        for(int i =0; i<cellMix.Length;i++)
        {
            cellMix[i] = splatMapData[0, 0, i];
        }
        return cellMix;
    }
    //get the texture with the highest value at specific world position
    //and return that texture
    public static Texture2D GetMainTexture(Terrain terrain, Vector3 worldPos)
    {
        float[] mix = GetTextureMix(terrain,worldPos);
        float maxValue = 0;
        int maxMixIndex = 0;

        for(int i = 0;i<mix.Length;i++)
        {
            // Strict greater-than keeps the first of any tied layers, and all-zero weights leave
            // layer 0.
            if(mix[i]>maxValue)
            {
                maxMixIndex = i;
                maxValue = mix[i];
            }
        }
        return terrain.terrainData.terrainLayers[maxMixIndex].diffuseTexture;
    }
}
