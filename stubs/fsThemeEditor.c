/* Stand-in (outside code) for fsThemeEditor.exe, the maker's separate theme designer program,
 * which the editor runs and waits for. The designer is not to be had: this program ends at once
 * and changes nothing (the project it is given stays as it is). */
#include <stdio.h>

int main(int argc, char **argv)
{
    fprintf(stderr, "%s: theme designer stand-in, %d argument(s), nothing changed\n", argv[0], argc - 1);
    return 0;
}
