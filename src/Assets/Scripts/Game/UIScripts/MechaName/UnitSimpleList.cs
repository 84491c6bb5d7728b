/*
 * Controls one unit slot in the mecha unit list: it tracks whether the slot is still empty,
 * replays its Animation while empty, shows or hides a particle by a flag set beforehand, and on
 * Result loads the unit sprite and tints the result image by id.
 */
using UnityEngine;
using UnityEngine.UI;

    public class UnitSimpleList : MonoBehaviour
    {
        private bool isNull = true;
        private bool openParticle;

        /// <summary>
        /// Write-only; the stored value takes effect only when OpenParticle is called.
        /// </summary>
        public bool SetOpenParticle
        {
            set
            {
                openParticle = value;
            }
        }
        public Image UnitResult;
        public Image UnitSimple;
        public GameObject Particle;
        public bool IsNull
        {
            get
            {
                return isNull;
            }
            set
            {
                isNull = value;
            }
        }

        public void CheckUnitResultIsNull()
        {
            if (isNull)
            {
                // Stopping first makes Play restart the clip from the beginning even if it is
                // still running.
                gameObject.GetComponent<Animation>().Stop();
                gameObject.GetComponent<Animation>().Play();
            }
        }

        public void OpenParticle()
        {
            Particle.SetActive(openParticle);
        }
        public void SetParticleDeactive()
        {
            Particle.SetActive(false);
        }

        public void Result(int id)
        {
            // Sprite name is built from the id, e.g. id 3 loads "MechaUnit3".
            UnitSimple.sprite = UICommonUtils.LoadSprite("MechaUnit" + id);
            Color result=new Color(1, 1, 1, 1);
            // Ids 1 to 7 each pick an opaque tint running from red through yellow and green to
            // blue and purple; any other id keeps opaque white, e.g. id 4 gives green.
            switch (id)
            {
                case 1:
                    result = new Color(1f, 0.1f, 0.1f, 1f);
                    break;
                case 2:
                    result = new Color(1f, 0.75f, 0.1f, 1f);
                    break;
                case 3:
                    result = new Color(0.9f, 1f, 0.1f, 1f);
                    break;
                case 4:
                    result = new Color(0.1f, 1f, 0.25f, 1f);
                    break;
                case 5:
                    result = new Color(0.1f, 0.82f, 1f, 1f);
                    break;
                case 6:
                    result = new Color(0.46f, 0.1f, 1f, 1f);
                    break;
                case 7:
                    result = new Color(0.75f, 0.1f, 1f, 1f);
                    break;
                default:
                    break;
            }
            UnitResult.color = result;
            Debug.Log("id:" + id + "Color:" + UnitResult.color);
        }
    }
