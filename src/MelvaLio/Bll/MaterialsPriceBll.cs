/*
 * Loads the materials price rows once through MaterialsPriceDal on the first Instance access into
 * a static list. Prices are found by scanning the list for a material type, material id and price
 * type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class MaterialsPriceBll
    {
        private static MaterialsPriceBll instance;

        private static object lockObj = new object();

        private MaterialsPriceBll()
        {
            InitData();
        }

        public static MaterialsPriceBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new MaterialsPriceBll();
                    }
                    return instance;
                }
            }
        }

        private static List<MaterialsPriceModel> materialsPriceList = null;

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = MaterialsPriceDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            materialsPriceList = new List<MaterialsPriceModel>();
            foreach (DataRow dr in dt.Rows)
            {
                materialsPriceList.Add(new MaterialsPriceModel(dr));
            }
        }

        public MaterialsPriceModel GetMateriaslPriceModel(MaterialsTypeEnum materialsType, int materialsId, PriceTypeEnum priceType)
        {
            if (materialsPriceList == null)
            {
                return null;
            }
            // The scan is linear in the number of rows and stops at the first match, so if two
            // rows share all three keys, the earlier one is returned as the cached object itself.
            foreach (MaterialsPriceModel model in materialsPriceList)
            {
                if (model.MaterialsType == materialsType && model.MaterialsId == materialsId && model.PriceType == priceType)
                {
                    return model;
                }
            }
            // No match, or no loaded list, gives null.
            return null;
        }
    }
}
