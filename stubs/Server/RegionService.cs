// SaaS 服务器的替身：地区树，取自数据文件 regions.txt。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYRAFEN.Data;

namespace CYRAFEN.Server
{
    public class RegionService : Service
    {
        /// <summary>
        /// 所有地区，ParentPath 为上级各级名称以 / 连接（第一级为 ROOT）
        /// </summary>
        static readonly Lazy<List<Region>> Regions = new Lazy<List<Region>>(Load);

        static List<Region> Load()
        {
            var regions = new List<Region>();
            var path = new List<string>();
            foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "regions.txt")))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                var depth = (line.Length - line.TrimStart(' ').Length) / 2;
                path.RemoveRange(depth, path.Count - depth);
                var region = new Region { Root = "ROOT", Name = line.Trim(), ParentPath = depth == 0 ? "ROOT" : string.Join("/", path), IsLeaf = true };
                if (depth > 0)
                    regions.Last(r => r.Name == path[depth - 1] && r.ParentPath == (depth == 1 ? "ROOT" : string.Join("/", path.Take(depth - 1)))).IsLeaf = false;
                regions.Add(region);
                path.Add(region.Name);
            }
            return regions;
        }

        /// <summary>
        /// 下一级地区：parent 为 ROOT 时是省
        /// </summary>
        public List<Region> GetRegionByParentName(string parent)
        {
            return Regions.Value.Where(r => parent == "ROOT" ? r.ParentPath == "ROOT" : r.ParentPath.Split('/').Last() == parent).ToList();
        }

        /// <summary>
        /// 下一级地区：path 为上级各级名称（以 / 连接），parent 为上级名称
        /// </summary>
        public List<Region> GetRegionsByPath(string parent, string path)
        {
            var full = string.IsNullOrWhiteSpace(path) ? parent : path.TrimEnd('/') + "/" + parent;
            return Regions.Value.Where(r => parent == "ROOT" ? r.ParentPath == "ROOT" : r.ParentPath == full).ToList();
        }
    }
}
