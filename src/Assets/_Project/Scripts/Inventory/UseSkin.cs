/*
 * Dresses a player in a skin: the player whose OwnerID is 1 gets the current inventory skin, and
 * any other player gets the skin with id CUBE. Apply clones the skin prefab into SkinContainer.
 * For any skin other than CUBE, it copies colours and materials from the Skin component onto the
 * player's zone, both shadows, the score text, the explosion and both trail line renderers. CUBE
 * instead takes its colour from the player's zone.
 */
using UnityEngine;
using TMPro;

public class UseSkin : MonoBehaviour
{
	SkinParameter.Skin skin;
    Player _player;
    public GameObject SkinContainer;

	public void Apply ()
    {
        _player = GetComponent<Player>();
        GameObject go = null;
        
        if (_player.OwnerID == 1)
        {
            skin = InventoryManager.instance.GetCurrentSkin();
        }
        else
        {
            // GetSkin searches owned skins only, so if CUBE is not owned, skin is null and nothing
            // is applied.
            skin = InventoryManager.instance.GetSkin("CUBE");
        }
            
        if (skin != null)
        {
            go = Instantiate(skin.skinGo, SkinContainer.transform);

            if(skin.id != "CUBE")
            {
                Skin s = SkinContainer.GetComponentInChildren<Skin>();
                Zone z = _player.PlayerZone;

                if (s.ZoneMaterial!= null)
                {
                    z.GetComponent<MeshRenderer>().material = s.ZoneMaterial;
                }
                else
                {
                    // Without a zone material, the colour goes through a property block, which
                    // overrides _Color on this renderer only. Reading the block first keeps any
                    // overrides already set on it.
                    MaterialPropertyBlock mpb = new MaterialPropertyBlock();
                    z.GetComponent<Renderer>().GetPropertyBlock(mpb);
                    mpb.SetColor("_Color", s.ZoneColor);
                    z.GetComponent<Renderer>().SetPropertyBlock(mpb);
                }

                //Zone shadow
                var zoneShadowMR = z.ShadowMesh.GetComponent<MeshRenderer>();
                MaterialPropertyBlock mpb2 = new MaterialPropertyBlock();
                zoneShadowMR.GetPropertyBlock(mpb2);
                mpb2.SetColor("_Color", s.ZoneShadowColor);
                zoneShadowMR.SetPropertyBlock(mpb2);

                //Circle shadow
                var shadowStartMesh = z.ShadowStartRenderer.GetComponent<MeshRenderer>();
                MaterialPropertyBlock mpb3 = new MaterialPropertyBlock();
                shadowStartMesh.GetPropertyBlock(mpb3);
                mpb3.SetColor("_Color", s.ZoneShadowColor);
                shadowStartMesh.SetPropertyBlock(mpb3);

                //Score
                _player.PlayerNameGameObject.GetComponent<TextMeshPro>().color = s.ScoreColor;
                _player.ExplosionColor = s.ExplosionColor;

                z.ScoreColor = s.ScoreColor;
                z.ShadowColor = s.ZoneShadowColor;
                z.Color = s.ZoneColor;

                //Trail         
                if(s.TrailMaterial != null)
                {
                    _player.LineRenderer.material = s.TrailMaterial;
                    _player.LineRendererForBurning.material = s.TrailMaterial;
                }
                else
                {
                    _player.LineRenderer.startColor = s.TrailColor;
                    _player.LineRenderer.endColor = s.TrailColor;

                    _player.LineRendererForBurning.startColor = s.TrailColor;
                    _player.LineRendererForBurning.endColor = s.TrailColor;
                }
            }            

            _player.Skin = go;
            // The skin object is hidden only for players whose IsIA is false.
            if(!_player.IsIA)
            {
                _player.Skin.SetActive(false);
            }
            if(skin.id == "CUBE")
            {
                // CUBE skips the Skin-component block above, so its colour comes from the zone's
                // current Color instead.
                _player.SetColor(_player.Zone.GetComponent<Zone>().Color);
            }
            _player.SkinId = skin.id;
        }
    }
}
