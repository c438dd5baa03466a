using System;
using System.Linq;
using LibGit2Sharp;

namespace GitRevision {
    class Program {
        static void Main(string[] args) {
            using (var repository = OpenRepository(args)) {
                // Counts commits reachable from HEAD, so a repository with no commits gives 0.
                var count = repository.Commits.Count();
                var text = System.IO.File.ReadAllText(args[1]);
                // Every occurrence of the placeholder is replaced.
                text = text.Replace("$WCREV$", count.ToString());
                System.IO.File.WriteAllText(args[2], text);
                Console.WriteLine("Replaced $WCREV$ by {0}", count );
            }
        }

        private static Repository OpenRepository(string[] args) {
            var path = args[0];
            while (true) {
                try {
                    return new Repository(path);
                } catch (RepositoryNotFoundException)
                {
                    // Each miss moves one folder up; at a filesystem root GetParent returns null,
                    // so the last RepositoryNotFoundException goes on and the search ends.
                    var parent = System.IO.Directory.GetParent(path);
                    if (parent == null) throw;
                    path = parent.FullName;
                }
            }
        }
    }
}
