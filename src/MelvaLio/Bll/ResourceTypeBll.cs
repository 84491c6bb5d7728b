/*
 * Loads every resource type row once through ResourceTypeDal into a dictionary keyed by resource
 * id, and answers lookups from it. The first read of Instance, taken under a lock, builds the
 * single object, whose constructor fills the table; every later read returns that same object. If
 * loading throws, the exception leaves the constructor before instance is assigned, so instance
 * stays null and the next read of Instance tries the load again. GetResourceTypeInfo returns null
 * for a type that has no row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class ResourceTypeBll
    {
        private static ResourceTypeBll instance;

        private static object lockObj = new object();

        private ResourceTypeBll()
        {
            InitData();
        }

        public static ResourceTypeBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new ResourceTypeBll();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Static and filled by InitData; it stays null until the first Instance read finishes
        /// loading, which GetResourceTypeInfo checks for.
        /// </summary>
        private static Dictionary<ResourceTypeEnum, ResourceTypeModel> resourceTypeDic = null;

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = ResourceTypeDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            resourceTypeDic = new Dictionary<ResourceTypeEnum, ResourceTypeModel>();
            ResourceTypeModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new ResourceTypeModel(dr);
                // Writing through the indexer instead of Add means a repeated ResourceId does not
                // throw, and the last row read wins.
                resourceTypeDic[(ResourceTypeEnum)model.ResourceId] = model;
            }
        }

        public ResourceTypeModel GetResourceTypeInfo(ResourceTypeEnum resourceType)
        {
            // Returns null both before loading and for an unknown type, so callers must check for
            // null.
            if (resourceTypeDic == null || !resourceTypeDic.ContainsKey(resourceType))
            {
                return null;
            }
            return resourceTypeDic[resourceType];
        }
    }
}
